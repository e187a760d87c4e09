/*
 * A Siri power-up that draws one ball with no input. process throws if a draw is already held;
 * otherwise it turns removeCardBall's ball into a power-up draw. Triggering needs at least one
 * available card number.
 */
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.siri.engine.powerups {
    public class LeafPowerUp : SiriPowerUp {
        public override string ToString () {
            return "LeafPowerUp[" + draw?.index + "]";
        }

        public override StatsAction action {
            get { return StatsActions.SIRI_POWERS_LEAF; }
        }

        public override int flag {
            get { return 3001; }
        }

        public override void process (object[] inputs) {
            if (draw != null)
                throw new ZalrotorException();

            draw = (SiriDraw) engine.drawPowerUpBall(removeCardBall());
        }

        public override bool canTrigger (int previousTriggers) {
            return engine.card.availableNumbers >= 1;
        }
    }
}
