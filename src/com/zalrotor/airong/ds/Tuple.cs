/*
 * An immutable pair with value equality, so it can key dictionaries and sets; Rectangle takes one
 * as a grid point.
 */
using System.Collections.Generic;

namespace com.zalrotor.airong.ds
{
	// A pair of values, equal to another pair with equal values.
	public class Tuple<A, B>
	{
		public readonly A first;
		public readonly B second;

		public Tuple(A first, B second)
		{
			this.first = first;
			this.second = second;
		}

		public override bool Equals(object o)
		{
			// Each half is compared with its type's default comparer, so two null halves count as
			// equal.
			return o is Tuple<A, B> t && EqualityComparer<A>.Default.Equals(first, t.first) && EqualityComparer<B>.Default.Equals(second, t.second);
		}

		public override int GetHashCode() => (first, second).GetHashCode();

		public override string ToString() => "(" + first + "," + second + ")";
	}
}
