/*
 * A Siri power-up whose single draw depends on an input. process throws if a draw is already held.
 * It casts inputs[0] to int, passes it to removeCardBall, and draws the returned ball as a
 * power-up draw. Triggering needs at least one available card number.
 */
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.siri.engine.powerups {
    public class RocketPowerUp : SiriPowerUp {
        public override StatsAction action {
            get { return StatsActions.SIRI_POWERS_ROCKET; }
        }

        public override int flag {
            get { return 3004; }
        }

        public override string ToString () {
            return "RocketPowerUp[" + draw?.index + "]";
        }

        public override void process (object[] inputs) {
            if (draw != null)
                throw new ZalrotorException();

            int input = (int) inputs[0];
            draw = (SiriDraw) engine.drawPowerUpBall(removeCardBall(input));
        }

        public override bool canTrigger (int previousTriggers) {
            return engine.card.availableNumbers >= 1;
        }
    }
}
