namespace com.zalrotor.domain.domain.products
{
	// The price of a product: its value and the text the store shows.
	public class ProductPrice : ReplyDto
	{
		public float value;
		public string beautiful;

		public override void ReadExternal(AMF.IDataInput input)
		{
			// The value comes before the text; this order must match the stream.
			value = input.ReadFloat();
			beautiful = input.Read<string>();
		}
	}
}
