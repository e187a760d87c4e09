namespace com.zalrotor.domain.domain.products.mobile
{
	// A paid purchase of a store product for the login server to check; the server sends it back once validated.
	public class SimpleMobPayment : Payment
	{
		private Product productt;
		public string transactionId;

		public SimpleMobPayment() { }

		public SimpleMobPayment(Product product, string transactionId)
		{
			productt = product;
			this.transactionId = transactionId;
		}

		public override Product product => productt;

		public override void WriteExternal(AMF.IDataOutput output)
		{
			// Only the product id is written; ReadExternal resolves the product back from it.
			output.WriteObject(productt.id);
			output.WriteObject(transactionId);
		}

		public override void ReadExternal(AMF.IDataInput input)
		{
			// PaymentsController must already be initiated, since the product is looked up through
			// its services by id.
			productt = PaymentsController.ME.services.fromId(input.Read<string>());
			transactionId = input.Read<string>();
		}
	}
}
