using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.domain.domain.products
{
	// A product of the store: what it gives (money) and what it costs.
	public interface Product
	{
		string id { get; }
		string storeId { get; }
		string title { get; }
		string categoryy { get; }
		/// <summary>
		/// This is the money credited to the player once the payment is validated.
		/// </summary>
		StatsMoney money { get; }
		float price { get; }
		string beautifulPrice { get; }
	}
}
