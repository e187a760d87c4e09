/*
 * Singleton exposed as ME; the constructor is private and Init does nothing.
 */
namespace com.zalrotor.zenmeria.bat.remoting {
	public class BatRemoteCommands {
		public static readonly BatRemoteCommands ME = new BatRemoteCommands();

		private BatRemoteCommands() {
		}

		public void Init() {
		}
	}
}
