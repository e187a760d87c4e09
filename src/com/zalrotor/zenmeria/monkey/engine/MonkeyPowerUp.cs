/*
 * Base class for Monkey power-ups, with helpers that work on the current round's ball bucket.
 * removeCardBall picks a random unmatched card number, optionally within one column, and takes it
 * out of the bucket. retrieveNonCardBall picks a random pool number that is neither on the card
 * nor drawn. pickBall removes a chosen ball and draws it through the engine, which commits it.
 */
using System.Linq;
using com.zalrotor.airong.ds;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.monkey.main;

namespace com.zalrotor.zenmeria.monkey.engine {
  public abstract class MonkeyPowerUp : PowerUp<MonkeyGameEngine, MonkeyView, MonkeyDraw> {

    protected MonkeyPowerUpController controller {
      get { return MonkeyPowerUpController.ME; }
    }

    protected int removeCardBall(int column = -1) {
      var available = engine.card.availableNumbersList(column);
      // A column with every cell matched gives an empty list, which throws here.
      if (available.Count == 0)
        throw new ZalrotorException("no balls to hit in the selected column:" + column
                                   + " list:" + ListUtils.toString(available)
                                   + " available:" + engine.card.availableNumbers);
      var ball = RandomUtils.removeRandom(available);
      // The ball leaves the bucket, so the round cannot draw it later; the caller gets it back
      // undrawn.
      engine.round.balls.numbers.Remove(ball);
      return ball;
    }

    protected MonkeyDraw pickBall(int ball) {
      engine.round.balls.numbers.Remove(ball);
      return (MonkeyDraw) engine.drawPowerUpBall(ball);
    }

    protected int retrieveNonCardBall() {
      var notInCard = ListUtils.clone(engine.round.balls.numbers);
      // Works on a clone, excluding card numbers first and then drawn balls.
      ListUtils.removeAll(notInCard, engine.card.numbers);
      notInCard = notInCard.Except(engine.round.drawnBalls).ToList();
      if (notInCard.Count == 0)
        throw new ZalrotorException("empty balls to remove");
      // Only the clone loses the ball, so it stays in the round's bucket.
      return RandomUtils.removeRandom(notInCard);
    }
  }
}
