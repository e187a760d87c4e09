/*
 * Coin powerup: each use adds itself to engine.coinPowers. Its extra stake becomes its additional
 * payout.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.monkey.engine.powerups {
	public class CoinPowerUp : MonkeyPowerUp {
		
		private int extraStake;
		public override string ToString() => "CoinPowerUp[]";

		public override StatsAction action => StatsActions.MONKEY_POWERS_COIN;
		public override int flag => 3007;

		public void setExtraStake(int extraStake) {
			// Throws once a non-zero stake is set, so the stake can be set only once.
			if(this.extraStake != 0) throw new ZalrotorException(this.extraStake + ":" + extraStake);
			this.extraStake = extraStake;
		}

		public override void process(object[] inputs) { engine.coinPowers.Add(this); }
		
		public override int additionalPayout => extraStake;

		/// <summary>
		/// For example, with 2 extra draws available and 1 coin power already held, 2 &gt; 1 allows
		/// one more.
		/// </summary>
		public override bool canTrigger(int previousTriggers){ return engine.extraDrawsAvailable > engine.coinPowers.Count; }
	}
}
