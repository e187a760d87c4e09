namespace com.zalrotor.domain.domain.valdedex
{
	// A credential that the platform sends in MHello to be welcomed.
	public interface WelcomeCredential
	{
	}
}
