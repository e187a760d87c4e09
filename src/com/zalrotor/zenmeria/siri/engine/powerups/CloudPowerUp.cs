/*
 * A Siri power-up that draws three card balls at once. process throws if draws are already held;
 * otherwise it adds three power-up draws, each made from a removed card ball. canTrigger therefore
 * requires at least three available numbers.
 */
using System.Linq;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.siri.engine.powerups {
    public class CloudPowerUp : SiriPowerUp {
        public override StatsAction action {
            get { return StatsActions.SIRI_POWERS_CLOUD; }
        }

        public override int flag {
            get { return 3003; }
        }

        public override string ToString () {
            // The result has a leading comma, for example "CloudPowerUp[,4,9,12]".
            return "CloudPowerUp[" + draws.Aggregate("", (str, draw) => str + "," + draw.index) + "]";
        }

        public override void process (object[] inputs) {
            if (draws.Count > 0)
                throw new ZalrotorException();

            for (var i = 0; i < 3; i++) {
                draws.Add((SiriDraw) engine.drawPowerUpBall(removeCardBall()));
            }
        }

        public override bool canTrigger (int previousTriggers) {
            return engine.card.availableNumbers >= 3;
        }
    }
}
