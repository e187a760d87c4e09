/*
 * Reads a mobile store product from the login server's AMF reply and exposes it as a Product. Its
 * number price and the price text the store shows both come from the nested ProductPrice.
 */
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.domain.domain.products.mobile
{
	// A product of the mobile app stores, as the login server lists it.
	public class MobProduct : ReplyDto, Product
	{
		/// <summary>
		/// price and beautifulPrice read through this field, so they throw until ReadExternal has
		/// filled it.
		/// </summary>
		private ProductPrice productPrice;

		public string id { get; private set; }
		public string storeId { get; private set; }
		public string title { get; private set; }
		public string categoryy { get; private set; }
		public StatsMoney money { get; private set; }
		public float price => productPrice.value;
		public string beautifulPrice => productPrice.beautiful;

		/// <summary>
		/// The reads consume the stream in sequence, so their order must match the order in which
		/// the server writes the fields.
		/// </summary>
		public override void ReadExternal(AMF.IDataInput input)
		{
			id = input.Read<string>();
			storeId = input.Read<string>();
			title = input.Read<string>();
			categoryy = input.Read<string>();
			money = input.Read<StatsMoney>();
			productPrice = input.Read<ProductPrice>();
		}
	}
}
