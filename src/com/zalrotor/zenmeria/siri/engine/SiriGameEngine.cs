/*
 * Runs the Siri 5x5 bingo game as a singleton. initiate resets state and deals a shuffled card.
 * callNewRound commits the stake and obtains a SiriRound through ControlProcessor. Each draw then
 * goes through commitDraw, which books payout, level progress and power-up matches. Once the
 * default draws are used up, evaluateExtra decides whether another ball is offered and prices it
 * from an expected payout (xp) and ballChance. callExtra charges that price and readies the extra
 * draw. finishRound/reset clears the round, HUD holders, power-ups and paytable. The engine shares
 * round and card state with the SiriPowerUpController and SiriView singletons.
 */
using System.Collections.Generic;

using com.zalrotor.zenmeria.addon.store.engine;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.ads.types;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.main;
using com.zalrotor.zenmeria.siri.engine.powerups;
using com.zalrotor.zenmeria.interfaces;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.signals;
using com.zalrotor.zenmeria.eventsystem.events;

using com.zalrotor.zenmeria.utils;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.domain.games;

using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.siri.domain.skins;

namespace com.zalrotor.zenmeria.siri.engine {
	/**
	 * Holds information about this matchless bingo game.
	 * Uses the Singleton Pattern: which is a concept that can reflect the fact that there are global entities in the application.
	 * Refer to @SiriValidation for an example use.
	 */

	public class SiriGameEngine : GameEngine {

		public static readonly SiriGameEngine ME = new SiriGameEngine();
		
		/// <summary>
		/// 50 balls matches the ten numbers per column taken by SiriCardNumberProvider.getNumbers.
		/// </summary>
		public const int BALLS_IN_BUCKET = 50;
		public const int DEFAULT_BALLS = 22;
		public const int EXTRAS_BALLS = 10;

		public const int LINES = 5;
		public const int COLUMNS = 5;

        public const int SLOTS = 25;

        public const int MAX_POWERUPS_PER_ROUND = 3;

        /// <summary>
        /// Value added to xp in evaluateExtra for each power-up blow still available.
        /// </summary>
        public const double EXPECTED_AVERAGE_PAYOUT_PER_POWERUP = 31;

		/// <summary>
		/// When set, callExtra collects coins of the opposite sign to the extra's stake under the
		/// shell's action before committing the stake. evaluateExtra also enables extras because of
		/// it.
		/// </summary>
		public readonly Asserter<powerups.ShellPowerUp> shellPower = new Asserter<powerups.ShellPowerUp>();

        private SiriGameEngine() {
            // Only JACKPOT and CROSS are starting patterns; allPatterns holds all 16.
            startingPatterns = new List<Pattern>() { SiriPatterns.JACKPOT, SiriPatterns.CROSS };
            allPatterns = SiriPatterns.ALL_PATTERNS;
        }

        public override int slots { get { return SLOTS; } }
		public override int defaultBalls { get { return DEFAULT_BALLS; } }
		public override int extraBalls { get { return EXTRAS_BALLS; } }

		public override int lines { get { return LINES; } }
		public override int columns { get { return COLUMNS; } }

		public override bool holed { get { return false; } }

		public override ZENMERIAGamee game { get { return SiriVBB.ME; } }

		public SiriDraw lastDraw;

		public override List<Pattern> startingPatterns { get; }
		public override List<Pattern> allPatterns { get; }

        /// <summary>
        /// Expected-payout estimate computed in evaluateExtra and reused by checkLateExtraEnabling
        /// to price a late extra.
        /// </summary>
        private double xp = 0;
		
		public override void initiate() {
			base.initiate();
			round = null;
			// The next round offers up to EXTRAS_BALLS extra balls.
			newRound = new NewRound(new int[] { EXTRAS_BALLS }, -1);
			newExtra = null;
			extraDrawPending = extraDrawPending = false;
            shellPower.reset();

            SiriBallsController.ME.initiate();
            SiriPowerUpController.ME.initiate();

            card = new SiriCard();
            // shuffleCard throws when a round exists, so it runs only after round is cleared
            // above.
            shuffleCard();
		}
		
		private SiriRound newSiriRound() => new SiriRound(newRound);

        public override bool callNewRound() {
			// Precondition: no round is open.
			Utils.assert(round == null);

            // If the stake can't be committed, the method returns false and leaves the extra state
            // untouched.
            if(!ZENMERIAEngine.ME.tryCommitStake(newRound))
				return false;
		  
			extraEnabled = false;
			newExtra = null;
			extraDrawPending = false;
			
            // The round comes from ControlProcessor, given the siriFloat setting and the
            // newSiriRound factory; it is then registered as a HUD holder.
            round = ControlProcessor.ME.process<SiriRound>(ZENMERIAControlInfo.ME.siriFloat, newSiriRound);
            ZENMERIAHudServices.ME.addHolder(round);
			
			return true;
        }

		public void reset() {
			round = null;
			ZENMERIAHudServices.ME.clearHolders();
            SiriPowerUpController.ME.reset();
            shellPower.reset();
            // Null-conditional access lets reset run when no view or paytable exists.
            SiriView.ME?.paytable?.Clear();
		}

		public override void finishRound() {
			reset();
		}

        /// <summary>
        /// Order matters: the draw is committed to the round before payout. Level and power-up
        /// notices follow only on a match. Extras are evaluated only after the default draws run
        /// out.
        /// </summary>
        public override void commitDraw(Draw d) {
			lastDraw = (SiriDraw) d;
			d.commit(round);
            ZENMERIAEngine.ME.commitPayout(d);

			if(d.matched) {
                LevelController.ME.contribute();
				if(round.powerupEnabled)
                    SiriPowerUpController.ME.notifyMatch(d.tuple);
			}
			
            if(!(round.defaultDrawsAvailable)) {
                // verifying extra
                evaluateExtra((SiriDraw) d);
            }

		}
        
        /// <summary>
        /// Unmatched draws are committed here; matched ones are returned uncommitted, so the caller
        /// must pass them to commitDraw.
        /// </summary>
        public override Draw draw() {
			Utils.assert(canDraw);

            SiriDraw d = (SiriDraw) round.draw();
            if(!d.matched)
                commitDraw(d);

            extraDrawPending = false;
            return d;
        }

		public override bool callExtra() {
			Utils.assert(round != null && canCallExtra);

            // Stakes are negative (see evaluateExtra), so -stake is positive.
            if (shellPower.setd)
                new Coins(-newExtra.stake, shellPower.get.action).collect();
            if (!ZENMERIAEngine.ME.tryCommitStake(newExtra))
                return false;

            // ControlProcessor picks the extra ball from the drawn balls, the remaining bucket and
            // the card numbers.
            ControlProcessor.ME.processExtra(round.draws, round.balls, card.numbers);
			extraDrawPending = true;

			return true;
		}
	
		public override NumberProvider createCardNumberProvider() { return new SiriCardNumberProvider(); }

		public override NumberBucket createBalls() {
			// The 50 provider numbers are shuffled, and the debug hook runs before any ball is
			// taken.
			NumberBucket ret = new NumberBucket(card.provider.getNumbers()).Shuffle();
			if(SiriDebugger.debug)
				ret = SiriDebugger.ME.processBalls((SiriCard) card, ret); // should be done before pulling a number from the array
			return ret;
		}

		public override Draw createDraw(int index, Round round, int number, BingoTuple tuple, List<PatternProduce> produces = null) { return new SiriDraw(index, round, number, tuple, produces); }

		public override void shuffleCard() {
			card.shuffle();
            if (round != null)
                throw new ZalrotorException();
			// Power-up spots depend on the card layout, so they are reset after each shuffle.
			SiriPowerUpController.ME.resetSpots();
		}

		public override void rerunCard () {
            if (round != null)
                throw new ZalrotorException();
			SiriPowerUpController.ME.resetSpots();
		}
        
        // analisa o caso e seta o campo extra de round conforme a necessidade
        private void evaluateExtra(Draw draw) {
            
            // Counts unmarked slots, e.g. 25 - 18 matches = 7. All extras used or a full card ends
            // the offer. If extras are already on, the last draw missed and at least one extra was
            // drawn, a fresh NewExtra is issued. Otherwise the offer is rebuilt from the produces.
            int empty = SLOTS - card.matchCount;
            if (extraDraws == EXTRAS_BALLS || empty == 0) {
                extraEnabled = false;
				newExtra = null;
            } else if (extraEnabled && !draw.matched && extraDraws > 0) {
                newExtra = new NewExtra();
            } else {
                bool enableExtra = false;
                xp = 0;
                foreach (PatternProduce pp in draw.produces) {
                    // Distance 0 enables extras without adding value. A pattern one ball from
                    // completion and missing enables extras and adds its payout to xp.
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

                if (SiriPowerUpController.ME.availableBlows < 0)
                    throw new ZalrotorException();

                // Two available blows add 2 * 31 = 62 to xp.
                xp += EXPECTED_AVERAGE_PAYOUT_PER_POWERUP * SiriPowerUpController.ME.availableBlows;

                extraEnabled |= enableExtra || shellPower.setd;
                if (extraEnabled) {
                    // This state should have been caught by the earlier extra branch, so reaching
                    // it throws.
                    if (!draw.matched && extraDraws > 0)
                        throw new ZalrotorException();

                    // Stake is -(1 + floor(multiple * xp * chance)). With multiple 1.63, xp 200
                    // and chance 0.1, 32.6 truncates to 32, giving a stake of -33.
                    newExtra = new NewExtra() { stake = -(1 + (int) (ZENMERIAControlInfo.ME.siriExtraMultiple * xp * ballChance(empty))) };
                }
                
            }
            
		}

		/// <summary>
		/// Acts only after all default draws are used and when extras are still off. It reuses the
		/// xp left by the last evaluateExtra call.
		/// </summary>
		public void checkLateExtraEnabling() {
			if(remainingDefaultDraws > 0 || extraEnabled) return;
			extraEnabled = true;
			newExtra = new NewExtra() { stake = -(1 + (int) (ZENMERIAControlInfo.ME.siriExtraMultiple * xp * ballChance(SLOTS - card.matchCount))) };
		}

        // probabilidade do jogador completar pelo menos 1 padrão com a bola escolhida agora que ele o faça no extra remanescente
        private float ballChance(float emptySlots) {
            float ballChance = 1 / emptySlots;
            int extraAvailable = extraDrawsAvailable;
            int ballsRemaining = round.remainingBalls;
            float allOutProb = 1;
            // The loop stops early once no miss is possible (product 0) or no balls remain. A
            // negative factor, from more empty slots than balls, is caught by the range check
            // below.
            for (int i = 0; i < extraAvailable && allOutProb > 0 && ballsRemaining > 0; i++) {
                allOutProb *= (ballsRemaining - emptySlots) / ballsRemaining;
                ballsRemaining--;
            }
            if (allOutProb < 0 || allOutProb > 1)
                throw new ZalrotorException("allOutProb=" + allOutProb);
            return ballChance * (1 - allOutProb);
    }

        /// <summary>
        /// A power-up ball skips the normal draw path but is always committed, whether it matched
        /// or not.
        /// </summary>
        public Draw drawPowerUpBall(int ball) {
            // pulling the ball out of the bucket without using the usual draw method
            Draw ret = round.draw(ball);
            commitDraw(ret);
            return ret;
		}
		
		public override void NotifyXp (int xp) {
			SiriView.ME.UpdateXp (xp);
		}

        public override void closeSkinScreen() {
            SiriView.ME.closeSkinScreen();
        }

        public override bool hasRound { get {return round != null;} }


        /// <summary>
        /// The level-up session is forwarded to the view's wheel bonus.
        /// </summary>
        public override void NotifyLevelUpSession(LevelUpSession session) {
            SiriView.ME.LaunchWheelBonus(session);
        }

        public override void NotifyGameInsufficientStats(string currentStats){
            Utils.log (">>>>>> NotifyGameInsufficientStats <<<<<<<<");
            SiriView.ME.MascotInsufficientStats (currentStats);
        }
        
        public override void NotifyEnergyChange() {
            SiriView.ME.OnEnergyChange(false);
        }
        
	}
    
}
