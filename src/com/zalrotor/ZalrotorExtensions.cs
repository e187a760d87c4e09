/*
 * Extension helpers for null and empty checks and for random picks, removals and shuffles on
 * lists, with all randomness taken from RandomUtils.
 */
using System.Collections.Generic;
using com.zalrotor.airong.utils;

namespace com.zalrotor
{
	public static class ZalrotorExtensions
	{
		public static bool isNull(this object o) => o == null;

		public static bool notNull(this object o) => o != null;

		public static bool isEmpty(this string s) => string.IsNullOrEmpty(s);

		public static T removeRandom<T>(this IList<T> list) => RandomUtils.removeRandom(list);

		public static T getRandom<T>(this IList<T> list) => RandomUtils.getRandom(list);

		public static void shuffle<T>(this IList<T> list)
		{
			// Walks from the last index down to 1, swapping each slot with the index
			// generateRandom(i + 1) picks, so lists of 0 or 1 items stay as they are.
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = RandomUtils.generateRandom(i + 1);
				(list[i], list[j]) = (list[j], list[i]);
			}
		}
	}
}
