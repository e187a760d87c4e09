using System.Collections.Generic;

namespace com.zalrotor.domain.domain.products
{
	// The products of a game, and the payment engine of its platform.
	public interface ProduceServices
	{
		PaymentEngine createPaymentEngine();
		/// <summary>
		/// SimpleMobPayment.ReadExternal resolves the product the server sends back through this.
		/// </summary>
		Product fromId(string id);
		List<Product> all();
	}
}
