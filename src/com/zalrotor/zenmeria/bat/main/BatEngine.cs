/*
 * The Bat engine singleton handed to the base Engine. It supplies BatView and
 * BatPowerUpController. On initiate it registers remote classes and commands, initiates the game
 * engine, and then sends a BatHello through GameController. On dispose it resets the game engine
 * after the base dispose.
 */
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.domain;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.remoting;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;

namespace com.zalrotor.zenmeria.bat.main {
	public class BatEngine : Engine {

		public static readonly BatEngine ME = new BatEngine();

		private BatEngine() { }

		public override View view => BatView.ME;

		public override void rerunCards() {
			BatRoundController.ME.RerunCards();
		}

		protected override PowerUpServices retrievePowerUpServices() {
			return BatPowerUpController.ME;
		}

		public override void initiate() {
			base.initiate();
			// The alias and the commands are registered before the hello request is sent.
			BatRemoteClassRegistry.Register();
			BatRemoteCommands.ME.Init();

			BatGameEngine.ME.initiate();

			GameController.ME.request(new BatHello());
		}

		protected override void dispose() {
			base.dispose();
			BatGameEngine.ME.reset();
		}
	}
}
