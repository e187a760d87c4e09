namespace com.zalrotor.domain.domain.optins
{
	// Tells the server that the player has collected the fan page like.
	public class FanpageLikeCollection : RequestDto
	{
	}
}
