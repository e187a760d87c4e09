/*
 * Remote source that, on each Pinger tick, sends a Pingo carrying the ping count, but only after
 * CredentialsServices reports the user welcomed.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.main;

namespace com.zalrotor.domain.remoting {
    public class LoginDataSource : RemoteDataSource {
        public static LoginDataSource ME;

        public LoginDataSource(string endpointName, string endpointAddress) : base(endpointName, endpointAddress) {
            Singleton.enforce(ME, this);
            Pinger.ME.PING += this.pingHandler;
        }

        private void pingHandler (int pings) {
            // Pings before the welcome are dropped, not queued.
            if (!CredentialsServices.ME.welcomed)
                return;
            
            base.Send(new Pingo(pings));
        }
    }
}
