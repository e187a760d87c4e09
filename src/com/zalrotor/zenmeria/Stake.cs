using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria
{
	// Money the player pays for a round or an extra ball, collected once.
	public interface Stake
	{
		/// <summary>
		/// The amount charged; collect takes it once.
		/// </summary>
		CollectableMoney money { get; }

		void collect();
	}
}
