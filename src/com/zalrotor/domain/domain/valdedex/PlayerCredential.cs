namespace com.zalrotor.domain.domain.valdedex
{
	// A credential that identifies the player.
	public interface PlayerCredential
	{
	}
}
