/*
 * Joins list items with single spaces. The first item gets no leading space, and an empty first
 * item also suppresses the next space.
 */
using System.Collections.Generic;
using System.Linq;

namespace com.zalrotor.airong.utils.services
{
	public class Printer
	{
        public static string print<A>(List<A> list)
		{
            return list.Aggregate("", (current, a) => current + (current != "" ? " " : "") + a);
		}
	}
}
