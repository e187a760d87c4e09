/*
 * Joins list items into one string, with the separator between items. An empty first item
 * suppresses the following separator, so ["", "a"] gives "a".
 */
using System.Collections.Generic;
using System.Linq;

namespace com.zalrotor.airong.utils
{
	public abstract class ToStringUtils
	{
        public static string print<T>(List<T> list, string separator = ",")
        {
            return list.Aggregate("", (str, e) => str + (str != "" ? separator : "") + e);
		}
	}
}
