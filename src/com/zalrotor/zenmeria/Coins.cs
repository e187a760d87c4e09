/*
 * A CollectableMoney with zero powers. Coins() gives zero coins and no action.
 */
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria
{
	// Coins only, no powers.
	public class Coins : CollectableMoney
	{
		public Coins(int coins = 0, StatsAction action = null) : base(0, coins, action)
		{
		}
	}
}
