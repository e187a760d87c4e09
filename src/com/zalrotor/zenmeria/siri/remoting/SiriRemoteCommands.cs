/*
 * Singleton whose Init, called from SiriEngine.initiate, has an empty body.
 */
namespace com.zalrotor.zenmeria.siri.remoting
{
    public class SiriRemoteCommands
    {
        /* SINGLETON */
        public static readonly SiriRemoteCommands ME = new SiriRemoteCommands();

        /* CONSTRUCT */
        private SiriRemoteCommands() {}

        /* PUBLIC */
        public void Init()
        {
        }
    }
}
