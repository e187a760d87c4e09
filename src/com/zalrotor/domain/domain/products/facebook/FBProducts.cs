namespace com.zalrotor.domain.domain.products.facebook
{
	// The Facebook payments products of the game.
	public class FBProducts : ListReplyDto<FBProduct>
	{
	}
}
