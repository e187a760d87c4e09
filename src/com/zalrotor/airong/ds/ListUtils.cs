/*
 * Helpers that copy a sequence, remove items from a list and print a sequence as "[a,b,c]".
 */
using System.Collections.Generic;

namespace com.zalrotor.airong.ds
{
	public static class ListUtils
	{
		public static List<T> clone<T>(IEnumerable<T> list)
		{
			return new List<T>(list);
		}

		public static void removeAll<T>(List<T> list, System.Collections.IEnumerable toRemove)
		{
			// List.Remove drops only the first match for each item in toRemove.
			foreach (T item in toRemove)
				list.Remove(item);
		}

		public static string toString<T>(IEnumerable<T> list)
		{
			return "[" + string.Join(",", list) + "]";
		}
	}
}
