namespace com.zalrotor.domain.domain.products.mobile
{
	// The mobile store products of the game.
	public class MobProducts : ListReplyDto<MobProduct>
	{
	}
}
