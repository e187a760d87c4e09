/*
 * A Siri power-up that sets itself as the engine's active shell and then has the engine re-check
 * late extra enabling. It can trigger only when previousTriggers is 0.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.siri.engine.powerups {
    public class ShellPowerUp : SiriPowerUp {
        public override StatsAction action {
            get { return StatsActions.SIRI_POWERS_SHELL; }
        }

        public override int flag {
            get { return 3005; }
        }

        public override string ToString () {
            return "ShellPowerUp[]";
        }

        public override void process (object[] inputs) {
            engine.shellPower.set = this;
            engine.checkLateExtraEnabling();
        }

        public override bool canTrigger (int previousTriggers) {
            return previousTriggers == 0;
        }
    }
}
