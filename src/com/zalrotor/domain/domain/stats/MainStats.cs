/*
 * Holds the player's Stats as the server sent them and applies collected money to them. Each add
 * updates the local coins and powers, queues a StatsDiffs for the server and refreshes the HUD.
 * Diffs that arrive within one second of the first one go out together in one StatsDiffsBatch.
 */
using System;
using com.zalrotor.airong.threads;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.stats
{
	// The player's stats as the server sent them, plus the money collected since. Each collect goes back to the
	// server as StatsDiffs, batched for a second.
	public class MainStats
	{
		public static MainStats MEE;

		public event Action<int> POWERS_TOP_UP;

		private Stats stats = new Stats();
		private StatsDiffsBatch batch;

		public int coins => stats.money.coins;

		public int powers => stats.money.powers;

		public StatsFlags flags => stats.flags;

		/// <summary>
		/// Replacing the stats also fires POWERS_TOP_UP with the new power count.
		/// </summary>
		public void setStats(Stats stats)
		{
			this.stats = stats;
			POWERS_TOP_UP?.Invoke(powers);
		}

		public void add(CollectableMoney money)
		{
			addCollectable(money, true);
		}

		protected virtual void addCollectable(CollectableMoney money, bool animate)
		{
			stats.money.coins += money.coins;
			stats.money.powers += money.powers;
			// The diff carries the action, the signed change and the totals after it. For example,
			// 100 coins plus a stake of -30 sends -30 and 70.
			send(new StatsDiffs(money.money.action, money.coins, money.powers, coins, powers));
			if (money.powers > 0)
				POWERS_TOP_UP?.Invoke(powers);
			DomainContext.ME.hudServices.updateStats(animate);
		}

		/// <summary>
		/// Checks whether a signed change keeps the balance at zero or above. With 50 coins, -60
		/// gives false and -50 gives true.
		/// </summary>
		public virtual bool tryCoins(int value)
		{
			return coins + value >= 0;
		}

		public virtual bool tryPowers(int value)
		{
			return powers + value >= 0;
		}

		private void send(StatsDiffs diffs)
		{
			// The first diff opens a batch and starts a one-second timer. Later diffs join that
			// batch. After the send, the field is cleared so that the next diff starts a new
			// batch.
			if (batch.isNull())
			{
				batch = new StatsDiffsBatch();
				SimpleTimer.once(1000, () => {
					LoginDataSource.ME.Send(batch);
					batch = null;
				});
			}
			batch.Add(diffs);
		}

		public override string ToString()
		{
			return stats.ToString();
		}
	}
}
