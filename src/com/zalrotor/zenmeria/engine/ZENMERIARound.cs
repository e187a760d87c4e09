/*
 * Concrete round logic tied to the current engine and its card. Construction takes a new id,
 * resets the card and builds a fresh ball bucket. Each draw then takes the next ball and lets the
 * card match it.
 */
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.utils;

namespace com.zalrotor.zenmeria.engine {
    public abstract class ZENMERIARound<E, C> : Round where E : GameEngine where C : Card {
        protected static E engine => (E)GameEngine.MEE;
        protected static C card => (C)engine.card;

        public override bool defaultDrawsAvailable => engine.defaultBalls > draws;

        protected override int hits() {
            int total = 0;

            for (int i = 0; i < engine.lines; i++)
                for (int j = 0; j < engine.columns; j++)
                    if (balls.numbers.IndexOf(card.numbers[i, j]) < engine.defaultBalls)
                        total++;

            return total;
        }

        public override string ToString() => "Round[draws=" + draws + "\n" + balls.ToString(draws) + "\n" + card + "]";

        internal sealed override void remakeBalls() {
            balls = engine.createBalls();
        }

        protected ZENMERIARound(NewRound newRound) {
            id = SessionManager.ME.produceRoundId();
            // The card must already be set on the engine.
            card.reset();
            remakeBalls();
            powerupEnabled = newRound.powerupEnabled;
        }

        public override Draw draw() {
            int ball = balls[draws];
            // draws is raised before matching, so the first call takes ball 0 and its Draw sees
            // draws as 1.
            draws++;

            return draw(ball);
        }

        public override Draw draw(int ball) => card.match(this, ball);
    }
}
