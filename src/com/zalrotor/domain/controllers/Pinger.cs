/*
 * Raises the PING event from one shared instance through a SimpleTimer: the first ping comes after
 * FIRST_INTERVAL, and each ping then sets the interval to RECURRENT_INTERVAL. start may run only
 * once and throws on a second call.
 */
using com.zalrotor.airong.error;
using com.zalrotor.airong.threads;

namespace com.zalrotor.domain.controllers {
    public class Pinger
    {
        public static readonly Pinger ME = new Pinger();

        public const long FIRST_INTERVAL = 24000;
        public const long RECURRENT_INTERVAL = 39000;

        private SimpleTimer timer;

        private int pings = 0;

        public event PingHandler PING;
        public delegate void PingHandler(int pings);

        private Pinger() {
        }

        public void start() {
            if (timer != null) throw new ZalrotorException();
            
            timer = new SimpleTimer(FIRST_INTERVAL, true, ping);
        }

        /// <summary>
        /// Handlers get the count before it is incremented, so the first ping passes 0.
        /// </summary>
        private void ping() {
            PING?.Invoke(pings);
            pings++;
            
            timer.interval = RECURRENT_INTERVAL;
        }
    }
}
