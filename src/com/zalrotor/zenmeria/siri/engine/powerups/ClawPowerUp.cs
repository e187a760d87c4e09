/*
 * A Siri power-up that takes one picked ball: process reads an int from inputs[0], which must be a
 * boxed int, and stores pickBall's result as its single draw. A second process call throws. It can
 * trigger while the card has at least one available number.
 */
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.siri.engine.powerups {
    public class ClawPowerUp : SiriPowerUp {
        public override StatsAction action {
            get { return StatsActions.SIRI_POWERS_CLAW; }
        }

        public override int flag {
            get { return 3002; }
        }

        public override string ToString () {
            return "ClawPowerUp[" + draw?.index + "]";
        }

        public override void process (object[] inputs) {
            if (draw != null)
                throw new ZalrotorException();

            int input = (int) inputs[0];
            draw = pickBall(input);
        }

        public override bool canTrigger (int previousTriggers) {
            return engine.card.availableNumbers >= 1;
        }
    }
}
