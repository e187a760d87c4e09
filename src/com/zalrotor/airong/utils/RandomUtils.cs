/*
 * Random helpers built on one shared, unseeded System.Random. The list pickers draw an index
 * through generateRandom(int), so they accept the same sizes it does.
 */
using System;
using System.Collections.Generic;

namespace com.zalrotor.airong.utils
{
	public abstract class RandomUtils
	{
		private static readonly Random rand = new Random();

		private const int RAND_SCOPE = int.MaxValue;

        public static double generateRandom()
		{
			return rand.NextDouble();
		}

        public static int generateRandom(int size)
		{
			// Scales a [0,1) double up to int.MaxValue, truncates, then takes the remainder by
			// size. For example, 0.5 gives 1073741823, and modulo 10 that is 3. The result is in
			// [0, size) for positive size, and size 0 throws DivideByZeroException.
			return (int)(rand.NextDouble() * RAND_SCOPE) % size;
		}

        public static double generateRandomAsDouble(double size)
		{
			return rand.NextDouble() * size;
		}

        public static float generateRandomInRange(float min, float max)
		{
            return (float) (rand.NextDouble() * Math.Abs(max - min) + min);
		}

        public static T removeRandom<T>(IList<T> list)
		{
            // An empty list makes generateRandom(0) throw before any element is read or removed.
            int pick = generateRandom(list.Count);
            T toReturn = list[pick];
            list.RemoveAt(pick);
            return toReturn;
        }

        public static T getRandom<T>(IList<T> list)
		{
            return list[getRandomIndex<T>(list)];
        }
        
        public static int getRandomIndex<T>(IList<T> list)
		{
            return generateRandom(list.Count);
        }
    }
}
