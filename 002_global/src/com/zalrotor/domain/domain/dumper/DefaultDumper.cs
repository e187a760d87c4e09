using System.Text;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.dumper
{
	// Sends each logged exception to the login server as a UserDump.
	public class DefaultDumper : Dumper
	{
		public void dump(string exceptionName, string cause, string header, bool fatal, StringBuilder buffer)
		{
			LoginDataSource.ME.Send(new UserDump(exceptionName, cause, header, fatal, buffer.ToString()));
		}
	}
}
