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
	}
}
