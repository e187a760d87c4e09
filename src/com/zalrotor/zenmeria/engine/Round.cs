/*
 * Base round state: draw count, ball bucket, payout and id, with coins mirroring payout and powers
 * fixed at 0.
 */
using com.zalrotor.domain.domain.stats;
using System.Collections.Generic;

namespace com.zalrotor.zenmeria.engine {
    public abstract class Round : Holder {
        public abstract bool defaultDrawsAvailable { get; }

        protected abstract int hits();

        internal abstract void remakeBalls();

        public int draws { get; protected set; }
        /// <summary>
        /// Written by Draw.commit.
        /// </summary>
        public int payout { get; internal set; }

        public int id { get; protected set; }
        public bool powerupEnabled { get; protected set; }
        public NumberBucket balls { get; protected set; }
        /// <summary>
        /// Returns the first draws balls of the bucket in draw order; draws must not exceed the
        /// bucket's count.
        /// </summary>
        public List<int> drawnBalls => balls.numbers.GetRange(0, draws);

        public abstract Draw draw();
        public abstract Draw draw(int ball);

        public int coins => payout;
        public int powers => 0;

        public int remainingBalls => balls.size() - draws;
    }
}
