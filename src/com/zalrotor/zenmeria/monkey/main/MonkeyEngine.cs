/*
 * Adapts the shared Engine to the Monkey game through one privately constructed instance, ME,
 * which supplies MonkeyView, Monkey card reruns and Monkey power-up services. Initiate runs base
 * setup, registers remote classes, prepares commands and the game engine, then sends a MonkeyHello
 * request. Dispose resets the game engine after base cleanup.
 */
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.domain;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.remoting;
using com.zalrotor.zenmeria.main.games;
using PowerUpServices = com.zalrotor.zenmeria.engine.PowerUpServices;

namespace com.zalrotor.zenmeria.monkey.main {
    public class MonkeyEngine : Engine {
        public static readonly MonkeyEngine ME = new MonkeyEngine();
        private MonkeyEngine() { }
        public override View view { get { return MonkeyView.ME; } }

        public override void rerunCards() {
            MonkeyRoundController.ME.RerunCards();
        }
        protected override PowerUpServices retrievePowerUpServices() {
            return MonkeyPowerUpController.ME;
        }

        public override void initiate() {
            base.initiate();
            MonkeyRemoteClassRegistry.Register();
            MonkeyRemoteCommands.ME.Init();
            MonkeyGameEngine.ME.initiate();
            // Sent last, once remote classes and commands are registered.
            GameController.ME.request(new MonkeyHello());
        }
        protected override void dispose() {
            base.dispose();
            MonkeyGameEngine.ME.reset();
        }
    }
}
