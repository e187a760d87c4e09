/*
 * Stalactite power-up: once per instance, it draws a random unmatched card number out of the
 * bucket, commits it and notifies the view. It can trigger while the card has at least one
 * available number.
 */
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.engine.powerups {
	// A stalactite falls on a random number of the card and marks it.
	public class StalactitePowerUp : BatPowerUp {
		public override StatsAction action => StatsActions.BAT_POWERS_STALACTITE;
		public override int flag => 3014;

		public override string ToString() => "StalactitePowerUp[" + draw?.index + "]";

		public override void process(object[] inputs) {
			// A second process call on the same instance throws.
			if (draw != null)
				throw new ZalrotorException();

			draw = pickBall(removeCardBall());
			view?.notifyStalactitePowerUpDraw(draw);
		}

		public override bool canTrigger(int previousTriggers) => engine.card.availableNumbers >= 1;
	}
}
