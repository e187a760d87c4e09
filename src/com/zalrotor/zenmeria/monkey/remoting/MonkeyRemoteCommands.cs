/*
 * Single shared instance whose Init runs from MonkeyEngine.initiate; Init's body is empty.
 */
namespace com.zalrotor.zenmeria.monkey.remoting {
    public class MonkeyRemoteCommands {
        public static readonly MonkeyRemoteCommands ME = new MonkeyRemoteCommands();

        private MonkeyRemoteCommands() {
        }

        public void Init() {
        }
    }
}
