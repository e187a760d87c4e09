using System;

namespace com.zalrotor.domain.domain.products
{
	// Hands a purchase to the store of the platform.
	public abstract class PaymentEngine
	{
		// Answers the transaction id of the paid purchase, or null when it was not paid.
		public abstract void purchase(Product product, Action<string> callback);

		// Tells the store that a paid purchase has been delivered.
		public abstract void consume(string transactionId);
	}
}
