/*
 * A Siri power-up with no draw of its own: processing only applies the level booster through
 * LevelController.ME. canTrigger is not overridden, so the base class's trigger rule applies.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.siri.engine.powerups {
    public class SunPowerUp : SiriPowerUp {
        public override StatsAction action {
            get { return StatsActions.SIRI_POWERS_SUN; }
        }

        public override int flag {
            get { return 3006; }
        }

        public override string ToString () {
            return "SunPowerUp[]";
        }

        public override void process (object[] inputs) {
            LevelController.ME.applyBooster();
        }
    }
}
