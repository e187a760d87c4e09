using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.domain.domain.products
{
	// Money the server grants on top of a payment; the player collects it as it arrives.
	public class PaymentBonus : ReplyDto
	{
		public CollectableMoney money;

		public class Command : XRemoteCommand<PaymentBonus>
		{
			protected override void execute(PaymentBonus bonus)
			{
				// The bonus is collected as soon as it arrives, with no step in between.
				bonus.money.collect();
			}
		}

		public override void ReadExternal(AMF.IDataInput input)
		{
			money = new CollectableMoney(input);
		}
	}
}
