namespace com.zalrotor.domain.domain.valdedex
{
	// A credential that MHello associates with the player.
	public interface AssociateCredential
	{
	}
}
