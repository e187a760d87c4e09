/*
 * Records per-type power-up statistics. Each instance commits once, adding one occurrence and its
 * current additionalPayout to a static PowerUpStats entry keyed by its runtime type. The static
 * helpers sum those entries over a list of types, and an empty list gives 0.
 */
using com.zalrotor.zenmeria.engine.stats;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.zalrotor.zenmeria.engine {
    public abstract class AbstractPowerUp {
        public static readonly Dictionary<Type, PowerUpStats> STATS = new Dictionary<Type, PowerUpStats>();

        bool committed = false;

        /// <summary>
        /// A second commit on the same instance throws, so each power-up is counted at most once.
        /// </summary>
        public void commit(object round) {
            if (committed)
                throw new com.zalrotor.airong.error.ZalrotorException();

            committed = true;

            Type type = GetType();

            if (!STATS.ContainsKey(type))
                STATS[type] = new PowerUpStats();

            STATS[type].occurrences++;
            STATS[type].payout += additionalPayout;
            // round is typed object, so == compares references. Consecutive commits of one type
            // with the same round object raise multiples: two commits in one round give
            // occurrences 2 and multiples 1.
            STATS[type].multiples += round == STATS[type].previousRound ? 1 : 0;
            STATS[type].previousRound = round;
        }

        public abstract int additionalPayout { get; }

        public static int occurrences(List<Type> types) => STATS.Where(x => types.Contains(x.Key)).Aggregate(0, (sum, x) => sum + x.Value.occurrences);
        public static int payout(List<Type> types) => STATS.Where(x => types.Contains(x.Key)).Aggregate( 0, (sum, x) => sum + x.Value.payout);

    }
}
