/*
 * This is the default main stats singleton: collectables go through the base handling, and a
 * negative coin amount is also passed to the jackpot.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.stats {
    public class ZENMERIAMainStats : MainStats
    {
        public static ZENMERIAMainStats ME = new ZENMERIAMainStats();

        protected override void addCollectable(CollectableMoney money, bool animate) {
            base.addCollectable(money, animate);
            // The amount is negated before the jackpot contribution: coins of -50 contribute 50,
            // and zero or positive coins contribute nothing.
            if (money.coins < 0) com.zalrotor.zenmeria.domain.jackpots.JackpotController.ME.contribute(0-money.coins);
        }
    }
}
