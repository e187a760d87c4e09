/*
 * Keeps a level and an experience count for each game in flags, and runs the level-up reward flow.
 * Experience grows through contribute, applyBooster and forceFill. Once xp reaches nextLevelXp,
 * levelUp raises the level, clears xp and tells the server. The server answers with a
 * LevelUpSession through execute, which becomes the pending session. spin and collect then draw
 * rewards from it and grant them until no spin is pending.
 */
using System;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.props;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.remoting;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.domain.level {
	public class LevelController : XRemoteCommand<LevelUpSession> {
		private const bool LOG = false;

		private LevelController() { }

		public override String ToString()
			=> "LevelController[" + game?.id + "," + level + "," + xp + "/" + nextLevelXp + "(" + nextLevelFill + ")," + filled + "," + waitingSession + "]";

		private static ZENMERIAGamee game => GameController.ME.game;
		public int getLevel(ZENMERIAGamee gamee) => IFlagsController.ME.Retrieve(gamee.flagLevel);
		public int level => getLevel(game);
		public int xp => IFlagsController.ME.Retrieve(game.flagXp);
		public int nextLevelXp {
			get {
				// Without remote props the threshold defaults to 10000.
				if (RemoteProps.ME == null) return 10000;

				// Levels below 1 count as 1. At level 1 the log term is ln(e) = 1, so the
				// threshold is LevelMultiplier × 0.1.
				var level = Math.Max(1, this.level);
				// Threshold is LevelMultiplier × 0.1 × ln(e + level^6 − level). With a multiplier
				// of 100 at level 2: 10 × ln(2.718 + 62) ≈ 41.7, truncated to 41.
				return (int)(RemoteProps.ME.asFloat("LevelMultiplier") * 0.1d * Math.Log(Math.E + Math.Pow(level, 6) - level));
			}
		}

		public float nextLevelFill {
			get {
				// Reading the fill also spends a pending booster and adds 50 xp. filled, levelUp
				// and ToString read this getter too, so each of them can trigger this.
				if (booster.tryConsume()) IFlagsController.ME.Increment(game.flagXp, 50);
				// Capped at 1; for example, xp 30 against a threshold of 40 gives 0.75.
				return Math.Min(1f, (float)xp / nextLevelXp);
			}
		}

		public bool filled => nextLevelFill >= 1;

		public void applyBooster() {
			booster.tryProduce();
			ZENMERIAHudServices.ME.notifyXp(xp);
		}

		public void forceFill() {
			IFlagsController.ME.Set(game.flagXp, nextLevelXp);
			ZENMERIAHudServices.ME.notifyXp(xp);
		}

		public void contribute() {
			if (game != null) {
				IFlagsController.ME.Increment(game.flagXp, 1);
				ZENMERIAHudServices.ME.notifyXp(xp);
			}
		}

		public void levelUp() {
			if (!filled) throw new ZalrotorException();

			// Marks that a session is awaited; execute consumes this mark when the server's
			// session arrives.
			waitingSession.produce();

			IFlagsController.ME.Increment(game.flagLevel, 1);
			// Removes the xp flag rather than setting it to zero, so the next level starts from
			// whatever Retrieve returns for an absent flag.
			IFlagsController.ME.Remove(game.flagXp);

			// Sent after the increment, so the trigger carries the new level.
			LoginDataSource.ME.Send(new LevelUpTrigger(level));
		}

		public LevelUpSpin spin() {
			return pendingSession.get.spin();
		}

		public LevelUpItem collect() {
			LevelUpSession session = pendingSession.get;
			// The session is consumed once the last spin needs no respin. After a non-special
			// item, this collect therefore ends the session.
			if (!session.pendingSpin) pendingSession.consume();

			return session.collect();
		}

		readonly BoolAsserter booster = new BoolAsserter();
		readonly BoolAsserter waitingSession = new BoolAsserter();
		readonly Asserter<LevelUpSession> pendingSession = new Asserter<LevelUpSession>();

		/// <summary>
		/// Takes the session the server sends after levelUp, stores it as pending, clears the
		/// waiting mark and hands it to the HUD.
		/// </summary>
		protected override void execute(LevelUpSession session) {
			pendingSession.produce(session);

			waitingSession.consume();
			ZENMERIAHudServices.ME.notifyLevelUpSession(pendingSession.get);
		}

		public static readonly LevelController ME = new LevelController();
	}
}
