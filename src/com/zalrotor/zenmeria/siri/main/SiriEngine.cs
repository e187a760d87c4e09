/*
 * Singleton engine for the Siri game that plugs SiriView, the round controller and the power-up
 * controller into the base Engine. initiate runs the base setup first, then registers remote
 * classes, initializes remote commands and the game engine, and finally sends a SiriHello request
 * through GameController. dispose runs the base teardown before resetting SiriGameEngine.
 */
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.domain;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.remoting;

namespace com.zalrotor.zenmeria.siri.main
{
    public class SiriEngine : Engine
    {

        /* SINGLETON */
        public static readonly SiriEngine ME = new SiriEngine();

        /* CONSTRUCT */
        private SiriEngine() {}

        /* OVERRIDES */

        public override View view => SiriView.ME;
        public override void rerunCards()
        {
            SiriRoundController.ME.RerunCards();
        }

        protected override PowerUpServices retrievePowerUpServices()
        {
            return SiriPowerUpController.ME;
        }

        public override void initiate()
        {
            base.initiate();
            SiriRemoteClassRegistry.Register();
            SiriRemoteCommands.ME.Init();

            SiriGameEngine.ME.initiate();
            
            com.zalrotor.zenmeria.domain.games.GameController.ME.request(new SiriHello());
        }
        
        protected override void dispose()
        {
            base.dispose();
            SiriGameEngine.ME.reset();
        }
    }
}
