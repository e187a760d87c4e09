/*
 * Holds the single current game-level Engine in MEE. initiate disposes any previous engine,
 * registers itself and installs its PowerUpServices as the global instance, calling init only when
 * one is returned. A null result therefore also clears PowerUpServices.MEE.
 */
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.stats;
using com.zalrotor.zenmeria.main.games.hud;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.main.games {
    public abstract class Engine {
        public static Engine MEE;

        public abstract View view { get; }

        protected abstract PowerUpServices retrievePowerUpServices();

        public abstract void rerunCards();

        public virtual void initiate() {
            if (MEE != null)
                MEE.dispose();

            MEE = this;

            PowerUpServices.MEE = retrievePowerUpServices();
            PowerUpServices.MEE?.init();
        }

        protected virtual void dispose() {
            MEE = null;
        }
    }

}
