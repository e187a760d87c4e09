using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.optins
{
	// The server's offer of coins for liking the fan page; the last one received is ME.
	public class FanpageLike : ReplyDto
	{
		public static FanpageLike ME;

		public CollectableMoney money;

		public class Command : XRemoteCommand<FanpageLike>
		{
			protected override void execute(FanpageLike fanpageLike)
			{
				// ME is replaced by each new offer, and the HUD is notified with that same
				// instance.
				ME = fanpageLike;
				DomainContext.ME.hudServices.notifyFanpageLike(fanpageLike);
			}
		}

		public override void ReadExternal(AMF.IDataInput input)
		{
			// The reply carries only coins, so powers are always zero and the action is always
			// PAGE_LIKE.
			money = new CollectableMoney(0, input.ReadInt(), StatsAction.PAGE_LIKE);
		}

		public void collect()
		{
			// The coins go into MainStats before the server is told of the collection.
			money.collect();
			LoginDataSource.ME.Send(new FanpageLikeCollection());
		}
	}
}
