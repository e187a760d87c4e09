using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.engine.powerups {
	// A spider hangs over a column; the next ball of that column's letter that misses the card is caught in its web,
	// and the spider marks a number of its column instead.
	public class SpiderPowerUp : BatPowerUp {
		public override StatsAction action => StatsActions.BAT_POWERS_SPIDER;
		public override int flag => 3016;

		public int column { get; private set; }

		public override string ToString() => "SpiderPowerUp[" + column + "," + draws.Count + "]";

		public override void process(object[] inputs) {
			column = RandomUtils.getRandom(engine.card.availableColumns());
			engine.spiderPowers.Add(this);
			view?.notifySpiderPowerUpColumnSet(column);
		}

		public void catchBall(int ball) {
			// Column of a 1–75 ball: 1–15 gives 0, 16–30 gives 1, 61–75 gives 4. Balls of other
			// columns leave the spider waiting.
			if ((ball - 1) / 15 != column)
				return;

			// Removed on the first ball of its column, even if the column is full by then. The
			// view is still notified, possibly with draws empty.
			engine.spiderPowers.Remove(this);
			if (engine.card.availableNumbersList(column).Count > 0)
				draws.Add(pickBall(removeCardBall(column)));
			view?.notifySpiderPowerUpDraws(draws);
		}

		public override bool canTrigger(int previousTriggers) => engine.card.availableColumns().Count > 0;
	}
}
