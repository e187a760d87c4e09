using System.Text;

namespace com.zalrotor.airong.utils.services
{
	// Where the logger hands each exception, with the log buffer.
	public interface Dumper
	{
		/// <summary>
		/// One call per dumped exception, carrying its name, cause, header, fatal flag and buffer.
		/// </summary>
		void dump(string exceptionName, string cause, string header, bool fatal, StringBuilder buffer);
	}
}
