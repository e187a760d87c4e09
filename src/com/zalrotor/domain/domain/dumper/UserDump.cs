/*
 * A request carrying one logged exception: its name, cause, header, fatal flag and the log buffer
 * as text.
 */
namespace com.zalrotor.domain.domain.dumper
{
	// A logged exception with the log before it, for the login server.
	public class UserDump : RequestDto
	{
		private readonly string exceptionName;
		private readonly string cause;
		private readonly string header;
		private readonly bool fatal;
		private readonly string buffer;

		public UserDump(string exceptionName, string cause, string header, bool fatal, string buffer)
		{
			this.exceptionName = exceptionName;
			this.cause = cause;
			this.header = header;
			this.fatal = fatal;
			this.buffer = buffer;
		}

		public override void WriteExternal(AMF.IDataOutput output)
		{
			// The fields are written in this fixed order, with fatal as a boolean and the others
			// as objects, so the reader must expect the same order.
			output.WriteObject(exceptionName);
			output.WriteObject(cause);
			output.WriteObject(header);
			output.WriteBoolean(fatal);
			output.WriteObject(buffer);
		}
	}
}
