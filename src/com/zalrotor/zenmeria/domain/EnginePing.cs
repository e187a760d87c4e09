/*
 * Serializes one int stamp for a ping message. The bool constructor takes the next value of a
 * static counter shared by all instances, and reading from the stream overwrites it.
 */
using com.zalrotor.domain.domain;
using AMF;

namespace com.zalrotor.zenmeria.domain {
	public class EnginePing : RequestReplyDto {
		private static int stampCounter;
		private int stamp;

		public EnginePing() {
		}

		public EnginePing(bool walkStamp) {
			stamp = stampCounter++;
		}

		public override void WriteExternal(IDataOutput output) {
			output.WriteInt(stamp);
		}

		public override void ReadExternal(IDataInput input) {
			stamp = input.ReadInt();
		}

		public class Command : RemoteCommand {
			public void Execute(Dto dto) {
			}
		}
	}

}
