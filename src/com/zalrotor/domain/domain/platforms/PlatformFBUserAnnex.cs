using com.zalrotor.domain.domain.fb;

namespace com.zalrotor.domain.domain.platforms
{
	// The Facebook annex of a player of a platform build.
	public class PlatformFBUserAnnex : FBUserAnnex
	{
	}
}
