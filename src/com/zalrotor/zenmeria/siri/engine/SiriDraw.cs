/*
 * Holds one Siri ball draw, with its card index, total payout and coin change, plus a per-slot
 * table of what each still-missing cell would pay. The constructor walks the pattern produces
 * once. For each produce it adds that produce's payout, and for a one-ball-missing pattern it
 * books the pattern's payout on the missing slot.
 */
using System;
using com.zalrotor.zenmeria.engine;
using System.Collections.Generic;

using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.engine.powerups;

namespace com.zalrotor.zenmeria.siri.engine {

	/**
	 * Class created to mark a SiriDraw that has appeared in the Siri minigame.
	 */
	public class SiriDraw : Draw  {

		/// <summary>
		/// Row-major index: tuple (2, 3) gives 2 * 5 + 3 = 13.
		/// </summary>
		public override int cardIndex { get { return tuple.first * 5 + tuple.second;  } }

		public sealed override int[,] payoutExpectations { get; }

		internal SiriDraw(int index, Round round, int number, BingoTuple tuple, List<PatternProduce> produces = null) : base(index, number, tuple, produces) {
            payoutExpectations = new int[5, 5];
            if (produces != null)
            {
                // removing incremental
                foreach (PatternProduce pp in produces)
                {
                    if (pp.missing && pp.lastMissingSlot != null)
                    {
                        // The slot earns the pattern's payout less every already-full child
                        // pattern's payout. For example, if EX needs one slot, it pays 200, and
                        // DIAGONAL_1 is full paying 30, the slot expects 170.
                        payoutExpectations[pp.lastMissingSlot.first, pp.lastMissingSlot.second] += pp.pattern.payout;
                        foreach (PatternProduce child in produces)
                            if (child.full && pp.pattern.children.Contains(child.pattern))
                                payoutExpectations[pp.lastMissingSlot.first, pp.lastMissingSlot.second] -= child.payout;
                    }
                    payout += pp.payout;
                }
                // Only the gain over the round's running payout is booked. Draws with index below
                // 22 (DEFAULT_BALLS) count as SIRI_PAYOUT; later draws count as SIRI_EXTRAS.
                money = new Coins(payout - round.payout, index < 22 ? StatsActions.SIRI_PAYOUT : StatsActions.SIRI_EXTRAS);
            }
            else
            {
                // Without produces the payout stays at the round's value and no coins move.
                payout = round.payout;
                money = new Coins();
            }
		}

	}
    
}
