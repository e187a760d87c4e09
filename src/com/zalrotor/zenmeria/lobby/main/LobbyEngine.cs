/*
 * Supplies the lobby's engine as one static instance with a private constructor: its view is
 * whatever LobbyView.ME holds, it has no power-up services, and rerunCards throws a
 * ZalrotorException.
 */
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.lobby.main;

namespace com.zalrotor.zenmeria.lobby.main {
    public class LobbyEngine : Engine {        
        public static readonly LobbyEngine ME = new LobbyEngine();
        private LobbyEngine() {}

        public override View view {
            get { return LobbyView.ME; }
        }

        protected override PowerUpServices retrievePowerUpServices() {
            return null;
        }

        public override void rerunCards() {
            throw new ZalrotorException("not expected");
        }
    }
}
