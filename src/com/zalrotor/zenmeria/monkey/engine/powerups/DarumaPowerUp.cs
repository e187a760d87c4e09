/*
 * Daruma powerup: picks a ball that is not on the card and pays 10 coins if that ball is later
 * matched. The BoolAsserter tracks produce and consume, and engine.darumaPower holds the active
 * instance.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.monkey.engine.powerups {
	public class DarumaPowerUp : MonkeyPowerUp {
		private const int COINS_PAYOUT = 10;

		public override StatsAction action => StatsActions.MONKEY_POWERS_DARUMA;
		public override int flag => 3009;
		public int ball { get; private set; }
		public override string ToString() => $"DarumaPowerUp[{ball},{collector.get},{collector.everConsumed}]";
		
		private readonly BoolAsserter collector = new BoolAsserter();
		
		public override void process(object[] inputs) {
			collector.produce();
			engine.darumaPower.set = this;
			ball = retrieveNonCardBall();
			view?.notifyDarumaPowerUpBallSet(ball, COINS_PAYOUT);
		}

		public void matchBall(int ball) {
			if(this.ball == ball) {
				collector.consume();
				collect(new Coins(COINS_PAYOUT));
				view?.notifyDarumaPowerUpReleased();
			}
		}

		public override int additionalPayout => collector.everConsumed ? COINS_PAYOUT : 0;
		
		public override bool canTrigger(int previousTriggers) {
			// Counts the balls left, including extra draws when on extra. For example, with 30
			// default balls and 29 drawn, 1 is left, which is enough.
			bool leftEnoughBallsTriggerPayout = engine.onExtra ? engine.defaultBalls + engine.extraDraws - engine.round.draws >= 1 : engine.defaultBalls - engine.round.draws >= 1;
			// && binds tighter than ||, so an idle slot alone allows it. Otherwise the previous
			// daruma must have paid out, and at least one ball must remain.
			return engine.darumaPower.idle || engine.darumaPower.get.collector.everConsumed && leftEnoughBallsTriggerPayout;
		}
	}
}
