/*
 * Splits an integer into the given number of parts that differ by at most one. The earlier parts
 * take the remainder, and splits must be positive.
 */
using com.zalrotor.airong.error;

namespace com.zalrotor.airong.utils.services
{
    public abstract class Splitter
	{
        public static int[] split(int value, int splits)
		{
            if (splits <= 0) throw new ZalrotorException();

			int[] ret = new int[splits];

			int div = value / splits;
            int mod = value % splits;

            for(int i=0; i < splits; ++i)
				ret[i] = div + (i < mod ? 1 : 0);

            return ret;
		}
	}
}
