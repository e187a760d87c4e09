/*
 * Singleton that biases random outcomes by an elasticity value. process builds one or two
 * candidates from a factory and keeps the better or the worse one according to the sign of the
 * combined value. processExtra may swap a ball with a later one, depending on whether each ball
 * appears in the number grid.
 */
using System;

using com.zalrotor.airong.utils;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.users;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.friends;
using com.zalrotor.domain.domain.optins;
using com.zalrotor.domain.domain.inboxx;

using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.skulls;
using com.zalrotor.zenmeria.domain.user;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.airong.collection;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.engine.control {
	public class ControlProcessor {

		private ControlProcessor() {
		}

		public delegate T Factory<out T>();

		public static readonly ControlProcessor ME = new ControlProcessor();

		public T process<T>(float floatt, Factory<T> factory) where T : Control<T> {
			// The game's float is added to the shared elasticity. The sign of the sum sets the
			// direction of the bias, and its magnitude is compared with a random draw.
			var elast = floatt + ZENMERIAControlInfo.ME.elasticity;

			var random = RandomUtils.generateRandom()< Math.Abs(elast);
			if (!random) {
				// Unbiased path, which builds a single candidate.
				return factory();
			}
			
			var r1 = factory();
			var r2 = factory();
			if (r1.betterThan(r2)) {
				// Positive elasticity keeps the better of the two candidates and negative keeps
				// the worse. For example, floatt 0.1 with elasticity -0.3 gives -0.2, so the worse
				// round is returned.
				return elast > 0?r1:r2;
			} else {
				return elast > 0?r2:r1;
			}
		}

		private static bool findInNumbers(int[,] numbers, int ball) {
			// Scans the whole grid from the last cell backwards and stops at the first match.
			for (int i = numbers.GetUpperBound(0); i >= 0; i--) {
				for (int j = numbers.GetUpperBound(1); j >= 0; j--) {
					if (numbers[i,j] == ball) {
						return true;
					}
				}
			}
			return false;
		}

		public void processExtra(int index, NumberBucket balls, int[,] numbers) {
			var elast = ZENMERIAControlInfo.ME.elasticity;

			var random = RandomUtils.generateRandom()< Math.Abs(elast);
			if (random) {
				// chano is index + 1 plus a random offset, and the guard below throws if that
				// offset made it smaller.
				var chano = index+1+RandomUtils.generateRandom(balls.numbers.Count - index - 1);
				if (chano < index + 1) {
					throw new ZalrotorException(null);
				}

				var inNumbers = findInNumbers(numbers, balls[index]);
				var notIt = findInNumbers(numbers, balls[chano]);

				// Positive elasticity brings a later ball that is in the grid into place of a
				// current ball that is not. Negative elasticity does the reverse.
				if ( (elast > 0 && notIt && !inNumbers)
					|| (elast < 0 && !notIt && inNumbers) ) {
					balls.swapIndexes(chano, index);
				}
			}
		}

	}

}
