using System.Linq;
using System.Reflection;

namespace com.zalrotor.airong.reflection
{
	// Prints an object as its type name and the values of its fields.
	public static class FieldPrinter
	{
		public static string ToString(object o)
		{
			// Lists the runtime type's instance fields. Private fields declared in base classes
			// are not included.
			var fields = o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Select(f => f.Name + "=" + f.GetValue(o));
			return o.GetType().Name + "[" + string.Join(",", fields) + "]";
		}
	}
}
