using System;
using Stores;

namespace com.zalrotor.domain.domain.products.mobile
{
	// Buys in the mobile app store, which wants each delivered purchase consumed.
	public class MobPaymentEngine : PaymentEngine
	{
		public override void purchase(Product product, Action<string> callback)
		{
			AppStore.Purchase(product.storeId, callback);
		}

		public override void consume(string transactionId)
		{
			// This is called for validated and pending payments alike, so each delivered purchase
			// gets consumed.
			AppStore.Consume(transactionId);
		}
	}
}
