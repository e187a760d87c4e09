using System.Text;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.dumper
{
	// Queues each logged exception as a UserDump for the login server: sent when the network is on.
	public class DefaultDumper : Dumper
	{
		public void dump(string exceptionName, string cause, string header, bool fatal, StringBuilder buffer)
		{
			// The buffer is turned into a string now, so later writes to it don't change the
			// queued dump.
			LoginDataSource.ME.enqueue(new UserDump(exceptionName, cause, header, fatal, buffer.ToString()));
		}
	}
}
