/*
 * A PayoutProvider whose payout is a fixed number set once at construction; PatternGroup's int
 * constructor wraps its payout in one.
 */
using com.zalrotor.airong.ds;
using com.zalrotor.airong.error;

namespace com.zalrotor.zenmeria.engine
{
    public class StraightPayout : PayoutProvider
	{
        public int payout
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return "payout=" + payout;
        }

        public StraightPayout (int payout)
        {
            this.payout = payout;
        }
	}
}
