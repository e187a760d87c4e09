/*
 * Keeps the client's list of jackpots in step with the server and animates each jackpot's value on
 * screen. initiate sends a first request, starts a repeating one-second timer whose ticks pass
 * every jackpot and its Walker to the UPDATE subscribers, and hooks the pinger so each ping sends
 * another request carrying the juice gathered so far. Server replies come in through Execute,
 * which stores the list, pushes the new values into the per-game walkers and notifies the HUD
 * under its semaphore. A pattern hit at distance zero sends a notification carrying the payout.
 */
using System.Collections.Generic;
using com.zalrotor.airong.threads;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.utils;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.hud;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.remoting;
using com.zalrotor.airong.error;

namespace com.zalrotor.zenmeria.domain.jackpots {
    public class JackpotController : RemoteCommand, PatternLinkage {
		public readonly static JackpotController ME = new JackpotController();

		public delegate void UpdateHandler(Jackpot jackpot, Walker walker);
		public UpdateHandler UPDATE;

		const long UPDATE_INTERVAL = 1000;

		Jackpots jackpots;
		SimpleTimer updateTimer;
		/// <summary>
		/// Holds one Walker per game, created on first use and looked up by the game object, so it
		/// depends on how ZENMERIAGamee compares.
		/// </summary>
		readonly Dictionary<ZENMERIAGamee, Walker> walkers = new Dictionary<ZENMERIAGamee, Walker>();
		/// <summary>
		/// Collects juice between sends; request() replaces it after each send, so no juice is sent
		/// twice.
		/// </summary>
		JackpotRequest requestt = new JackpotRequest();

		private JackpotController() {        }

		public Jackpot jackpot => this.jackpots.jackpot;

		/// <summary>
		/// A new walker starts at the jackpot's current value, so it does not animate up from zero.
		/// </summary>
		public Walker walker(Jackpot jackpot) {
			Walker walker;
			if (walkers.ContainsKey(jackpot.game)) walker = walkers[jackpot.game];
			else walker = walkers[jackpot.game] = new Walker(jackpot.value).withDryDescent();

			return walker;
		}

		public void initiate() {
			// A second call logs and returns, so the timer and the ping handler are attached only
			// once.
			if (updateTimer != null) { Utils.log("ALREADY INITIATED"); return; }

			request();
			if (updateTimer != null) throw new ZalrotorException();

			updateTimer = new SimpleTimer(UPDATE_INTERVAL, true, update);
			Pinger.ME.PING += pingHandler;
		}

		void pingHandler(int pings) {
			request();
		}


		void update() {
			if (this.jackpots?.jackpots == null) return;

			// Returns early until the first Execute has stored a list; after that, each tick
			// passes every jackpot and its walker to UPDATE.
			foreach (var jackpot in this.jackpots?.jackpots) UPDATE?.Invoke(jackpot, walker(jackpot));
		}

		public void contribute(int juice) {
			requestt.addJuice(juice);
		}

		public void hitPreCommit(Pattern p, int distance) { }
		public void hitPostCommit(Pattern p, int distance) {
			// Only an exact hit (distance 0) reports, with the pattern payout as the value.
			if (EngineDataSource.ME != null && distance == 0) EngineDataSource.ME.Send(new JackpotNotification(p.payout));
		}

		void request() {
			// Without PlayerInfo nothing is sent, but the request is still replaced, so its juice
			// is dropped.
			if (PlayerInfo.ME != null) EngineDataSource.ME.Send(requestt);
			requestt = new JackpotRequest();
		}

		public void Execute(Dto dto) {
			if (dto is Jackpots jackpots) {
				this.jackpots = jackpots;
				// Pushes each new server value into that game's walker; a game seen for the first
				// time gets a walker that starts at this value.
				foreach (var jackpot in this.jackpots.jackpots) walker(jackpot).push(jackpot.value);
				ZENMERIAContext.ME.HUD_SEMAPHORE.acquire(new Semaphore.Execution(() => ZENMERIAHudServices.ME.notifyJackpots(this.jackpots)));
			} else {
				// Any reply other than Jackpots throws.
				throw new ZalrotorException();
			}
		}
	}
}
