using com.zalrotor.domain.domain.products.mobile;

namespace com.zalrotor.domain.domain.products.facebook
{
	// A product of Facebook payments on the canvas: listed by the login server as the mobile ones are.
	public class FBProduct : MobProduct
	{
	}
}
