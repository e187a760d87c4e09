using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.engine.powerups {
	// For the rest of the round, each number matched on the card breaks a crystal worth some coins.
	public class CrystalPowerUp : BatPowerUp {
		public const int COINS_PAYOUT = 10;

		private int collected;

		public override StatsAction action => StatsActions.BAT_POWERS_CRYSTAL;
		public override int flag => 3017;

		public override string ToString() => "CrystalPowerUp[" + collected + "]";

		public override void process(object[] inputs) {
			engine.crystalPower.produce(this);
		}

		/// <summary>
		/// Each match pays COINS_PAYOUT at once and adds it to collected. For example, three
		/// matches give collected 30 and additionalPayout 30.
		/// </summary>
		public void matchSlot(BingoTuple tuple) {
			collected += COINS_PAYOUT;
			collect(new Coins(COINS_PAYOUT));
			view?.notifyCrystalPowerUpCollect(COINS_PAYOUT, tuple);
		}

		public override int additionalPayout => collected;

		/// <summary>
		/// previousTriggers is ignored; only engine.crystalPower.idle decides.
		/// </summary>
		public override bool canTrigger(int previousTriggers) => engine.crystalPower.idle;
	}
}
