/*
 * Holds the result of one drawn ball, built from the pattern produces that the ball triggered. The
 * constructor sums the produce payouts and builds a per-cell payoutExpectations grid for patterns
 * still one cell short. It then turns the gain over the round's payout into a Coins entry, tagged
 * as a default or an extras payout by draw index.
 */
using System.Collections.Generic;
using com.zalrotor.airong.ds;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.monkey.engine {
  public class MonkeyDraw : Draw {
    internal MonkeyDraw(int index, Round monkeyRound, int number, BingoTuple tuple, List<PatternProduce> produces = null) :
      base(index, number, tuple, produces) {
      payoutExpectations = new int[5, 5];
      if (produces != null) {
        foreach (var produce in produces) {
          if (produce.missing && produce.lastMissingSlot != null) {
            // For example, a pattern paying 100 that misses only (1,3) adds 100 at [1,3], and a
            // full child pattern paying 20 brings that cell down to 80.
            payoutExpectations[produce.lastMissingSlot.first, produce.lastMissingSlot.second] += produce.pattern.payout;
            foreach (var otherProduce in produces)
              if (otherProduce.full && produce.pattern.children.Contains(otherProduce.pattern))
                payoutExpectations[produce.lastMissingSlot.first, produce.lastMissingSlot.second] -=
                  otherProduce.payout;
          }

          payout += produce.payout;
        }

        // The gain is the summed produce payout minus round.payout; draws with index below 22 book
        // it as default payout, and later draws book it as extras.
        money = new Coins(payout - monkeyRound.payout,
          index < MonkeyGameEngine.DEFAULT_BALLS ?
            StatsActions.MONKEY_PAYOUT : StatsActions.MONKEY_EXTRAS);
      } else {
        // Without produces, the payout equals the round's payout and the money entry is an empty
        // Coins.
        payout = monkeyRound.payout;
        money = new Coins();
      }
    }

    public override int cardIndex {
      // Uses the same row*5+col index as MonkeyCard.availableIndexes.
      get { return tuple.first*5 + tuple.second; }
    }

    public sealed override int[,] payoutExpectations { get; }

    public List<BingoTuple> missingSlots() {
      var list = new List<BingoTuple>();
      // Duplicate slots are kept, one for each produce that reports a last missing slot.
      foreach (var produce in produces) {
        var missing = produce.lastMissingSlot;
        if (missing != null) list.Add(missing);
      }
      return list;
    }
  }
}
