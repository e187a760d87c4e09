/*
 * In this stats variant, spending always succeeds and collectables are dropped. It starts with
 * powers and coins at int.MaxValue. tryPowers and tryCoins return true whatever amount is passed.
 * addCollectable is emptied, so neither the base bookkeeping nor the jackpot contribution in
 * ZENMERIAMainStats runs.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.bonus;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.error;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.remoting.syncers;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.jackpots.syncers;
using com.zalrotor.zenmeria.domain.phases;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.encode;
using com.zalrotor.zenmeria.dailyRewards;

using com.zalrotor.airong.utils.serializer;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.remoting.syncers.messages;
using com.zalrotor.domain.domain.controllers;
using com.zalrotor.zenmeria.controllers;

namespace com.zalrotor.zenmeria.skulls.stats
{
    public class SkullZENMERIAMainStats : ZENMERIAMainStats
    {
        public SkullZENMERIAMainStats()
        {
            // The nested initializer sets fields on the money object that Stats already holds, so
            // Stats must create money itself or this line throws NullReferenceException.
            Stats newStats = new Stats { money = { powers = int.MaxValue, coins = int.MaxValue } };
            setStats(newStats);
        }

        /// <summary>
        /// The value is ignored: a negative, zero or huge amount all return true.
        /// </summary>
        public override bool tryPowers(int value)
        {
            return true;
        }

        public override bool tryCoins(int value)
        {
            return true;
        }

        /// <summary>
        /// With this empty, the int.MaxValue balances never get an addition through this path.
        /// </summary>
        protected override void addCollectable(CollectableMoney money, bool animate)
        {
        }
    }
}
