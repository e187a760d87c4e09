/*
 * A CollectableMoney with zero coins. Powers() gives zero powers and no action.
 */
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria
{
	// Powers only, no coins.
	public class Powers : CollectableMoney
	{
		public Powers(int powers = 0, StatsAction action = null) : base(powers, 0, action)
		{
		}
	}
}
