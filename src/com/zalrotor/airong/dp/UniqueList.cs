using System.Collections.Generic;
using com.zalrotor.airong.error;

namespace com.zalrotor.airong.dp
{
	// A list that holds each element once.
	public class UniqueList<T> : List<T>
	{
		/// <summary>
		/// Membership uses List.Contains, so uniqueness follows T's Equals. Plain Add and Insert
		/// can still add duplicates.
		/// </summary>
		public void AddUniqueOrError(T item)
		{
			if (Contains(item)) throw new ZalrotorException("already in list: " + item);
			Add(item);
		}
	}
}
