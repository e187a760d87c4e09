/*
 * Runs an offline simulation of the Siri game over ROUNDS rounds, using a fixed stake and fixed
 * control settings. Each round commits a stake and draws until no default draw remains, spending
 * every callable power-up after each draw. It then buys extras while they stay callable and
 * commits the used power-ups before finishRound. Counters track default and extra stakes, payouts,
 * hits and misses, and print reports them alongside per-group and per-power-up results.
 */
using System;

using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.engine.powerups;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.siri.controllers;

using com.zalrotor.airong.error;
using com.zalrotor.airong.ds;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;

namespace com.zalrotor.zenmeria.siri.main
{ 
	public class SiriValidation : ZENMERIAValidation<SiriGameEngine, SiriPowerUpController>
	{
		/// <summary>
		/// Set to false, so callers checking RUN skip the simulation.
		/// </summary>
		public const bool RUN = false;

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        //local variables

		private const int ROUNDS = 10000;

        private const bool BUY_EXTRAS = true;
        private const bool BUY_POWER_UPS = true;

        private const bool PRINT_ALL = false;

        private int rounds = 0;
        private int draws = 0;
        private int hits = 0;
        private double positives = 0;

        private int defaultStake = 0;
        private int defaultPayout = 0;

        private int extraEntries = 0;
        private int extras = 0;
        private int extraStake = 0;
        private int extrasFree = 0;
        private int extraPayout = 0;
        private int extraJumps = 0;
        private int extraHits = 0;
		
		private void setup()
		{
			base.setup(SiriVBB.ME, SiriPowerUpController.ME, ZENMERIAFlagInventory.SIRI_POWERS, SiriGameEngine.ME);
			
			engine.newRound.stake = 10;

			// siriFloat feeds the round's ControlProcessor; siriExtraMultiple scales the extra
			// stake in SiriGameEngine.evaluateExtra.
			control.siriFloat = -0.05f;
			control.siriExtraMultiple = 1.63f;
		}

		private NewRound newRound { get { return engine.newRound;  } }
		private Round round { get { return engine.round; } }

		public void process() {
			setup();
			
			Clock clock = new Clock();
			
			for(int i = 0; i < ROUNDS; i++)
				processRound();

            print(clock);
		}
        
		/// <summary>
		/// Every draw counts, and a match also counts as a hit. The draw is then passed to
		/// commitDraw, because engine.draw leaves matched draws uncommitted.
		/// </summary>
		private SiriDraw draw() {
            draws++;
            var drawInfo = engine.draw();
            if (drawInfo.matched)
                hits++;
            SiriGameEngine.ME.commitDraw(drawInfo);
            return (SiriDraw)drawInfo;
        }

        private void processRound()
		{
			// A stake that can't be committed aborts the simulation.
			if (!engine.callNewRound())
                throw new ZalrotorException();

			while (engine.canDraw) {
				draw();

                // check power up
                if (powerupController.canCallPowerUp)
					processPowerUp();
            }

			rounds++;

			defaultStake += newRound.stake;
			defaultPayout += round.payout;
            if(round.payout > 0)
				positives++;

            
			// Extras are considered only when the engine isn't over and offers one.
			if (!engine.over) {
				if(engine.canCallExtra) {
					extraEntries++;
                    processExtra();
				}
			}

			// Power-ups are committed to the round before finishRound clears it.
			powerupController.calledPowerups.ForEach(powerup => powerup.commit(round));
            
            engine.finishRound();
		}

		private void processExtra() {
			// A shell-covered extra counts as free; otherwise the (negative) stake is added to
			// extraStake.
			if(engine.shellPower.get != null) extrasFree++; else extraStake += engine.newExtra.stake;

            // An offer with zero stake is treated as an error.
            if (engine.newExtra.stake == 0)
                throw new ZalrotorException(engine.newExtra);

            bool hitOrMiss;
            // Extras are bought while each draw misses and another extra remains callable. A hit
            // ends the batch, and the recursive call below starts a new batch if the engine still
            // offers an extra.
            do {
                extras++;
                if (!engine.callExtra())
                    throw new ZalrotorException();
				
                var d = draw();
                
				if(!d.matched) extraJumps++; else extraHits++;
                
				extraPayout += d.incrementalPayout;

				if (powerupController.canCallPowerUp)
					processPowerUp();

                hitOrMiss = !d.matched && engine.canCallExtra;
            } while (hitOrMiss);
            
			// process extra
			if (engine.canCallExtra)
				processExtra();
		}

		private int bestMissingNumber()
        {
			int index = bestMissingIndex();
			// Splits the row-major index, so 13 gives row 2, column 3.
			return engine.card.numbers[index/5, index%5];
		}

		private int bestMissingIndex()
		{
            // The last draw's best-paying missing slot is used; without one, a random available
            // card index is chosen.
            BingoTuple bestMissingSlot = engine.lastDraw?.bestPayoutMissingSlot();
            return bestMissingSlot != null ? bestMissingSlot.first * 5 + bestMissingSlot.second :
                RandomUtils.getRandom(engine.card.availableIndexes());
        }

        private void processPowerUp () {
            SiriPowerUp powerup = powerupController.powerup;  
            object[] ps = null;
            // Rocket receives a column (index % 5) and Claw receives a card number; other
            // power-ups get no parameters.
            if (powerup is RocketPowerUp) ps = new object[] { bestMissingIndex() % 5 };
            else if (powerup is ClawPowerUp) ps = new object[] { bestMissingNumber() };

			// A failed call aborts the simulation. The recursion continues while the controller
			// still allows a call.
			if(!powerupController.callPowerUp(ps))
				throw new ZalrotorException();
			
            //recursive call to process another powerup
            if (powerupController.canCallPowerUp)
				processPowerUp();
				
        }

		private void print(Clock clock) {
			// Stakes are kept as sums and printed negated. positives/rounds gives the share of
			// rounds that paid anything.
			int totalStake = defaultStake + extraStake;
			int totalPayout = defaultPayout + extraPayout;

			string ret = "clock:" + clock.millis() + "\n";
           
            ret += "DEFAULT rounds:" + rounds + " draws:" + draws + " hits:" + hits + " stake:" + (-defaultStake) + " payout:" + defaultPayout + " positives:" + format(positives/rounds) + " net:" + net(defaultStake, defaultPayout) + "\n";
			ret += "EXTRAS entries:" + extraEntries + " extras:" + extras + " free:" + extrasFree + " stake:" + (-extraStake) + " payout:" + extraPayout + " net:" + net(extraStake, extraPayout) + " jumps:" + extraJumps + " hits:" + extraHits + "\n";
			ret += "POWERUPS powerups:" + powerups + " (" + format((double)powerups/rounds) + ") payout:" + powerupPayout + " (" + format((double)powerupPayout/rounds) + ") payoutPerPower:" + format((double)powerupPayout/powerups) + "\n";
			ret += "ALL stake:" + (-totalStake) + " payout:" + totalPayout + " net:" + net(totalStake, totalPayout);

			Utils.print(ret);


			foreach (var p in SiriPatternGroups.ALL)
				printPattern(p);

            foreach (Type t in powerupTypes)
                printPowerup(t);
		}

	}
    
}
