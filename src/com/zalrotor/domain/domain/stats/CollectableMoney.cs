/*
 * Wraps a StatsMoney so that the HUD can hold it as a Holder, and so that collect can add it to
 * MainStats.MEE. Every constructor ends in the first one, which keeps the given StatsMoney itself.
 * Only the copy constructor clones it, so the copy's later changes don't reach the original.
 */
using System.Collections.Generic;
using System.Linq;
using AMF;
using com.zalrotor.airong.dp;

namespace com.zalrotor.domain.domain.stats
{
	// Money that goes into the player's MainStats once (a payout, a stake when negative, a bonus, a purchase).
	public class CollectableMoney : Holder
	{
		public readonly StatsMoney money;

		public CollectableMoney(StatsMoney money)
		{
			this.money = money;
		}

		public CollectableMoney(int powers, int coins, StatsAction action) : this(new StatsMoney(powers, coins, action))
		{
		}

		public CollectableMoney(IDataInput input) : this(input.Read<StatsMoney>())
		{
		}

		public CollectableMoney(CollectableMoney other) : this(other.money.clone())
		{
		}

		public int coins => money.coins;

		public int powers => money.powers;

		/// <summary>
		/// Changes the action of the wrapped money in place and returns the same object, so the
		/// call can be chained.
		/// </summary>
		public CollectableMoney withAction(StatsAction action)
		{
			money.action = action;
			return this;
		}

		public void collect()
		{
			// Each call adds the amount to the stats again, and sends it to the server again.
			MainStats.MEE.add(this);
		}

		public static List<CollectableMoney> toList(List<StatsMoney> moneys)
		{
			return moneys.Select(m => new CollectableMoney(m)).ToList();
		}

		public override string ToString()
		{
			return money.ToString();
		}
	}
}
