/*
 * The Bat game engine singleton: a 5x5 card, 22 default balls and up to 10 paid extras, drawn from
 * a 50-number bucket built from the card provider. initiate clears round state and makes a fresh
 * card. callNewRound takes the stake and builds a BatRound. draw and drawPowerUpBall pass through
 * commitDraw, which pays out and feeds the level, power-up and crystal hooks. Once the default
 * draws are used up, commitDraw also prices the next extra in evaluateExtra, and callExtra charges
 * that price. finishRound and reset clear the round, the powers and the HUD holders so a new round
 * can start.
 */
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine.powerups;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.zenmeria.main;

namespace com.zalrotor.zenmeria.bat.engine {
	public class BatGameEngine : GameEngine {

		public static readonly BatGameEngine ME = new BatGameEngine();

		/// <summary>
		/// 5 columns times the 10 numbers per column that BatCardNumberProvider.getNumbers returns.
		/// </summary>
		public const int BALLS_IN_BUCKET = 50;
		public const int DEFAULT_BALLS = 22;
		public const int EXTRAS_BALLS = 10;

		public const int LINES = 5;
		public const int COLUMNS = 5;

		public const int SLOTS = LINES * COLUMNS;

		/// <summary>
		/// The payout expected from each unused power-up blow. It is added to the value the next
		/// extra is priced on.
		/// </summary>
		public const double EXPECTED_AVERAGE_PAYOUT_PER_POWERUP = 31;

		/// <summary>
		/// Holds the crystal power-up produced this round, if any. Every matched draw pays through
		/// it.
		/// </summary>
		public readonly Asserter<CrystalPowerUp> crystalPower = new Asserter<CrystalPowerUp>();
		/// <summary>
		/// Spiders waiting for a missed ball. draw iterates over a copy, because catchBall removes
		/// the spider from this list.
		/// </summary>
		public readonly List<SpiderPowerUp> spiderPowers = new List<SpiderPowerUp>();

		private BatGameEngine() {
			startingPatterns = new List<Pattern> { BatPatterns.JACKPOT };
			allPatterns = BatPatterns.ALL_PATTERNS;
		}

		public override int slots { get { return SLOTS; } }
		public override int defaultBalls { get { return DEFAULT_BALLS; } }
		public override int extraBalls { get { return EXTRAS_BALLS; } }

		public override int lines { get { return LINES; } }
		public override int columns { get { return COLUMNS; } }

		public override bool holed { get { return false; } }

		public override ZENMERIAGamee game { get { return BatVBB.ME; } }

		public override List<Pattern> startingPatterns { get; }
		public override List<Pattern> allPatterns { get; }

		public override bool hasRound { get { return round != null; } }

		public override void initiate() {
			base.initiate();
			// The round must be null before shuffleCard below, which throws while a round exists.
			round = null;
			newRound = new NewRound(new[] { 10 }, -1);
			newExtra = null;
			extraDrawPending = false;
			crystalPower.reset();
			spiderPowers.Clear();

			BatBallsController.ME.initiate();
			BatPowerUpController.ME.initiate();

			card = new BatCard();
			shuffleCard();
		}

		public override bool callNewRound() {
			// A round must be finished or reset before a new one starts.
			Utils.assert(round == null);

			// If the stake cannot be committed, nothing changes and false is returned.
			if (!ZENMERIAEngine.ME.tryCommitStake(newRound))
				return false;

			extraEnabled = false;
			newExtra = null;
			extraDrawPending = false;

			// The round is produced by ControlProcessor from the batFloat setting and a BatRound
			// factory. BatRound, as a Control, compares rounds by hits.
			round = ControlProcessor.ME.process(ZENMERIAControlInfo.ME.batFloat, () => new BatRound(newRound));
			ZENMERIAHudServices.ME.addHolder(round);

			return true;
		}

		/// <summary>
		/// Unlike finishRound, this does not call BatView.finishRound. BatEngine.dispose calls it
		/// directly.
		/// </summary>
		public void reset() {
			round = null;
			crystalPower.reset();
			spiderPowers.Clear();
			ZENMERIAHudServices.ME.clearHolders();
			BatPowerUpController.ME.reset();
			BatView.ME?.paytable?.Clear();
		}

		public override void finishRound() {
			BatView.ME?.finishRound();
			reset();
		}

		public override void commitDraw(Draw d) {
			// The draw is committed to the round before its payout is committed.
			d.commit(round);
			ZENMERIAEngine.ME.commitPayout(d);

			if (d.matched) {
				LevelController.ME.contribute();
				// The power-up controller hears about a match only when the round has power-ups
				// enabled.
				if (round.powerupEnabled)
					BatPowerUpController.ME.notifyMatch(d.tuple);
				// get is null while no crystal power-up is active, so the call is skipped.
				crystalPower.get?.matchSlot(d.tuple);
			}

			// Once the default draws are used up, every committed draw reprices the next extra.
			if (!round.defaultDrawsAvailable)
				evaluateExtra(d);
		}

		public override Draw draw() {
			Utils.assert(canDraw);

			BatDraw d = (BatDraw) round.draw();
			// Only a missed draw is committed here. It is offered to each waiting spider and then
			// reprices the extra. A matched draw is returned without being committed.
			if (!d.matched) {
				commitDraw(d);
				foreach (SpiderPowerUp spider in spiderPowers.ToArray())
					spider.catchBall(d.number);
				if (!round.defaultDrawsAvailable)
					evaluateExtra(d); // a ball the spider caught leaves the next extra as the miss set it
			}

			// Clears the flag that callExtra sets.
			extraDrawPending = false;
			return d;
		}

		public override bool callExtra() {
			Utils.assert(round != null && canCallExtra);

			if (!ZENMERIAEngine.ME.tryCommitStake(newExtra))
				return false;

			ControlProcessor.ME.processExtra(round.draws, round.balls, card.numbers);
			extraDrawPending = true;

			return true;
		}

		public override NumberProvider createCardNumberProvider() { return new BatCardNumberProvider(); }

		/// <summary>
		/// The 50 card-column numbers, shuffled, form the round's bucket.
		/// </summary>
		public override NumberBucket createBalls() {
			return new NumberBucket(card.provider.getNumbers()).Shuffle();
		}

		public override Draw createDraw(int index, Round round, int number, BingoTuple tuple, List<PatternProduce> produces = null) {
			return new BatDraw(index, round, number, tuple, produces);
		}

		/// <summary>
		/// shuffleCard and rerunCard both refuse while a round is live. Both reset the power-up
		/// spots, which also clears the mushroom spot count.
		/// </summary>
		public override void shuffleCard() {
			card.shuffle();
			if (round != null)
				throw new ZalrotorException();
			BatPowerUpController.ME.resetSpots();
		}

		public override void rerunCard() {
			if (round != null)
				throw new ZalrotorException();
			BatPowerUpController.ME.resetSpots();
		}

		// enables the extra balls when a pattern is made or missing one number, priced on what the next ball may pay
		private void evaluateExtra(Draw draw) {
			// The number of unmatched slots on the card.
			int empty = SLOTS - card.matchCount;
			// There are three cases. No extra is offered once all 10 extras are used or the card
			// is full. After a miss, with extras already enabled and at least one drawn, a
			// NewExtra with no stake set is offered. Otherwise the extra is priced.
			if (extraDraws == EXTRAS_BALLS || empty == 0) {
				extraEnabled = false;
				newExtra = null;
			} else if (extraEnabled && !draw.matched && extraDraws > 0) {
				newExtra = new NewExtra();
			} else {
				bool enableExtra = false;
				double xp = 0;
				foreach (PatternProduce pp in draw.produces) {
					// Distance 0 (a pattern made) enables extras. Distance 1 with a slot missing
					// enables them and adds that pattern's payout to the expected value.
					switch (pp.distance) {
						case 0:
							enableExtra = true;
							break;
						case 1:
							if (pp.missing) {
								enableExtra = true;
								xp += pp.pattern.payout;
							}
							break;
					}
				}

				if (BatPowerUpController.ME.availableBlows < 0)
					throw new ZalrotorException();

				// For example, two available blows add 62.
				xp += EXPECTED_AVERAGE_PAYOUT_PER_POWERUP * BatPowerUpController.ME.availableBlows;

				extraEnabled |= enableExtra;
				if (extraEnabled) {
					// After extras have begun, a priced extra may only follow a matched draw.
					if (!draw.matched && extraDraws > 0)
						throw new ZalrotorException();

					// The stake is stored negated: -(1 + the truncated product), so it is always
					// at least 1. For example, a multiple of 1, xp 100 and a chance of 0.05 give
					// -(1 + 5) = -6.
					newExtra = new NewExtra() { stake = -(1 + (int) (ZENMERIAControlInfo.ME.batExtraMultiple * xp * ballChance(empty))) };
				}
			}
		}

		// chance that the chosen ball comes out within the extra balls left
		private float ballChance(float emptySlots) {
			// Computes 1/empty times the chance that at least one of the remaining extra draws
			// hits an empty slot's number. For example, with 2 empty slots, 10 balls left and 2
			// extras: allOut = 8/10 × 7/9 ≈ 0.622, so the result is 0.5 × 0.378 ≈ 0.189.
			float chance = 1 / emptySlots;
			int extraAvailable = extraDrawsAvailable;
			int ballsRemaining = round.remainingBalls;
			float allOutProb = 1;
			// The loop stops early once allOutProb reaches 0, which happens when the empty slots
			// equal the balls left.
			for (int i = 0; i < extraAvailable && allOutProb > 0 && ballsRemaining > 0; i++) {
				allOutProb *= (ballsRemaining - emptySlots) / ballsRemaining;
				ballsRemaining--;
			}
			if (allOutProb < 0 || allOutProb > 1)
				throw new ZalrotorException("allOutProb=" + allOutProb);
			return chance * (1 - allOutProb);
		}

		/// <summary>
		/// Draws the given ball and commits it whether it matched or not, unlike draw.
		/// </summary>
		public Draw drawPowerUpBall(int ball) {
			Draw ret = round.draw(ball);
			commitDraw(ret);
			return ret;
		}

		public override void NotifyXp(int xp) {
			BatView.ME.UpdateXp(xp);
		}

		public override void closeSkinScreen() {
			BatView.ME.closeSkinScreen();
		}

		public override void NotifyLevelUpSession(LevelUpSession session) {
			BatView.ME.LaunchWheelBonus(session);
		}

		public override void NotifyGameInsufficientStats(string currentStats) {
			BatView.ME.MascotInsufficientStats(currentStats);
		}

		public override void NotifyEnergyChange() {
			BatView.ME.OnEnergyChange();
		}
	}
}
