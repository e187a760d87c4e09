using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria
{
	// Money a round pays to the player, collected once.
	public interface Payout
	{
		/// <summary>
		/// The amount paid; collect pays it out once.
		/// </summary>
		CollectableMoney money { get; }

		void collect();
	}
}
