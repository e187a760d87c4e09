/*
 * A Bat draw that derives three results from the pattern produces: its total payout, the coins it
 * adds over the round's payout, and a 5x5 table of the net payout each slot would bring if drawn
 * next.
 */
using System.Collections.Generic;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.engine {
	public class BatDraw : Draw {

		/// <summary>
		/// Row times 5 plus column. For example, tuple (2,3) gives 13.
		/// </summary>
		public override int cardIndex { get { return tuple.first * 5 + tuple.second; } }

		public sealed override int[,] payoutExpectations { get; }

		internal BatDraw(int index, Round round, int number, BingoTuple tuple, List<PatternProduce> produces = null) : base(index, number, tuple, produces) {
			payoutExpectations = new int[5, 5];
			if (produces != null) {
				foreach (PatternProduce pp in produces) {
					if (pp.missing && pp.lastMissingSlot != null) {
						// For a pattern missing one slot, the pattern's payout is added at that
						// slot, minus the payouts of full child patterns already earned. For
						// example, a 100-coin pattern missing one slot, whose 30-coin child line
						// is full, adds 70.
						payoutExpectations[pp.lastMissingSlot.first, pp.lastMissingSlot.second] += pp.pattern.payout;
						foreach (PatternProduce child in produces)
							if (child.full && pp.pattern.children.Contains(child.pattern))
								payoutExpectations[pp.lastMissingSlot.first, pp.lastMissingSlot.second] -= child.payout;
					}
					payout += pp.payout;
				}
				// Money is the gain over round.payout. Draws with index below 22 count as payout
				// and later draws as extras.
				money = new Coins(payout - round.payout, index < BatGameEngine.DEFAULT_BALLS ? StatsActions.BAT_PAYOUT : StatsActions.BAT_EXTRAS);
			} else {
				// With no produces, the payout stays at the round's value and no coins are added.
				payout = round.payout;
				money = new Coins();
			}
		}
	}
}
