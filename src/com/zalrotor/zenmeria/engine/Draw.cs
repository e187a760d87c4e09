/*
 * Captures one drawn ball: its number, the slot it matched (or null) and a snapshot of every
 * pattern's produce. Subclasses set payout and money. When produces exist, commit feeds each
 * pattern's distance back through postCommit and copies payout into the round; collect passes the
 * money on.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.engine {
    public abstract class Draw : Payout {
        public readonly int index;
        public readonly int number;
        public readonly List<PatternProduce> produces;
        public readonly BingoTuple tuple;

        public bool matched => tuple != null;

        public int incrementalPayout => money.coins;

        public int payout { get; protected set; }

        public abstract int[,] payoutExpectations { get;  }

        public abstract int cardIndex { get; }

        public override string ToString() {
            return "Draw[" + index + " " + number + " " + matched + (matched ? produces.Aggregate("", (str, p) => str + "\n" + p) : "") + "]";
        }

        protected Draw(int index, int number, BingoTuple tuple, List<PatternProduce> produces = null) {
            this.index      = index;
            this.number     = number;
            this.tuple      = tuple;
            this.produces   = produces;
        }

        /// <summary>
        /// Picks the one-away pattern with the largest payout and returns its missing slot. Ties
        /// keep the earlier produce, and null means no produce pays. produces must be non-null
        /// here.
        /// </summary>
        public BingoTuple bestPayoutMissingSlot() {
            BingoTuple missingSlot = null;
            int bestPayoutDelta = 0;

            foreach (PatternProduce p in produces) {
                if (p.lastMissingSlot != null && p.missingPayout > bestPayoutDelta) {
                    bestPayoutDelta = p.missingPayout;
                    missingSlot = p.lastMissingSlot;
                }
            }
            return missingSlot;
        }

        public void commit(Round round) {
            if (produces == null)
                return;

            produces.ForEach(p => p.pattern.postCommit(p.distance));

            // Overwrites rather than adds, so the round holds this draw's payout.
            round.payout = payout;
        }

        public int freshPatternsCount => produces.Count(ps => ps.freshFull);
        public CollectableMoney money { get; protected set; }

        public void collect() {
            money.collect();
        }

    }
}
