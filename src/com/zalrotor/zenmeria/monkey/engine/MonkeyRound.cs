/*
 * A round played on the Monkey card. hits counts card cells whose number lies within the first 22
 * entries of the round's ball bucket, and betterThan ranks two rounds by that count.
 */
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.zenmeria.monkey.engine.control;

namespace com.zalrotor.zenmeria.monkey.engine {
  public class MonkeyRound : ZENMERIARound<MonkeyGameEngine, MonkeyCard>, Control<MonkeyRound> {

    public MonkeyRound(NewRound newRound) : base(newRound) {
    }

    public bool betterThan(MonkeyRound t) => hits() > t.hits();

    protected override int hits() {
      var hits = 0;
      for (var line = 0; line < engine.lines; line++) {
        for (var column = 0; column < engine.columns; column++) {
          // The hole is skipped, while a number absent from the bucket gives an IndexOf of -1 and
          // is counted as a hit.
          if ((line == 2 && column == 2) || balls.numbers.IndexOf(card.numbers[line, column]) >= 22) continue;
          hits++;
        }
      }
      return hits;
    }
  }
}
