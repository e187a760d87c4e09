namespace com.zalrotor.domain.domain.products
{
	// A scheduled offer: a product at another price.
	public class ProductScheduleDetails : ReplyDto
	{
		public string productId;
		public ProductPrice price;

		public override void ReadExternal(AMF.IDataInput input)
		{
			productId = input.Read<string>();
			// The price is read as a nested ProductPrice after the id, in stream order.
			price = input.Read<ProductPrice>();
		}
	}
}
