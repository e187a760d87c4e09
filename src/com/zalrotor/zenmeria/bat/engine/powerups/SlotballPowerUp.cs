using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.engine.powerups {
	// A slot machine spins a few balls out of the bucket; a wild spin lets the player pick any number of the card.
	public class SlotballPowerUp : BatPowerUp {
		public const int SPINS = 3;
		public const int WILD_FACES = 6;

		public override StatsAction action => StatsActions.BAT_POWERS_SLOTBALL;
		public override int flag => 3018;

		public int pendingSpins { get; private set; }

		public override string ToString() => "SlotballPowerUp[" + pendingSpins + "," + draws.Count + "]";

		public override void process(object[] inputs) {
			// Only arms the spins; balls come from spin and pickupNumber.
			pendingSpins = SPINS;
		}

		public bool pendingSpin() {
			return pendingSpins > 0;
		}

		// null: the spin is wild
		public BatDraw spin() {
			if (!pendingSpin())
				throw new ZalrotorException("no spins left");

			// Decremented before the roll, so a wild spin still uses one of the SPINS.
			pendingSpins--;
			// Wild when the roll out of WILD_FACES is 0.
			if (RandomUtils.generateRandom(WILD_FACES) == 0)
				return null;

			// Chooses among balls not yet drawn: the remainingBalls entries after the first draws
			// in the bucket.
			BatDraw ret = pickBall(RandomUtils.getRandom(engine.round.balls.numbers.GetRange(engine.round.draws, engine.round.remainingBalls)));
			draws.Add(ret);
			return ret;
		}

		/// <summary>
		/// The number isn't checked against the card here.
		/// </summary>
		public BatDraw pickupNumber(int number) {
			BatDraw ret = pickBall(number);
			draws.Add(ret);
			return ret;
		}

		public override bool canTrigger(int previousTriggers) => engine.card.availableNumbers >= 1;
	}
}
