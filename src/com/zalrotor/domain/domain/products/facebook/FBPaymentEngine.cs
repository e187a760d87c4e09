using System;
using Stores;

namespace com.zalrotor.domain.domain.products.facebook
{
	// Buys with Facebook payments on the canvas, whose purchases need no consuming.
	public class FBPaymentEngine : PaymentEngine
	{
		public override void purchase(Product product, Action<string> callback)
		{
			AppStore.Purchase(product.storeId, callback);
		}

		/// <summary>
		/// Left empty because canvas purchases need no consuming, so PaymentsController's calls
		/// here do nothing.
		/// </summary>
		public override void consume(string transactionId)
		{
		}
	}
}
