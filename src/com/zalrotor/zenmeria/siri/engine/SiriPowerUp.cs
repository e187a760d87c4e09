/*
 * Serves as the base for Siri power-ups, giving them the controller singleton and two ways to take
 * a ball out of the round's bucket. removeCardBall removes a random unmarked card number without
 * drawing it. pickBall removes a chosen number and sends it through the engine, which draws and
 * commits it.
 */
using System.Collections.Generic;

using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.siri.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;

namespace com.zalrotor.zenmeria.siri.engine
{
	public abstract class SiriPowerUp : PowerUp<SiriGameEngine, SiriView, SiriDraw> {
        
        protected SiriPowerUpController controller { get { return SiriPowerUpController.ME; } }

		/// <summary>
		/// Throws when the column has no unmarked number. Otherwise it takes a random available
		/// number and removes it from the round's balls, so it can't be drawn later.
		/// </summary>
		protected int removeCardBall(int column = -1) {
			List<int> availableBalls = engine.card.availableNumbersList(column);
			if(availableBalls.Count == 0)
				throw new ZalrotorException("no balls to hit in the selected column:" + column + "\n" + engine.card);
			int number = RandomUtils.removeRandom(availableBalls); // removeRandom returns a random element in the collection and remove it from it
            engine.round.balls.numbers.Remove(number);
			return number;

		}

		/// <summary>
		/// Removal comes first so the ball can't be drawn again; drawPowerUpBall then commits it
		/// immediately.
		/// </summary>
		protected SiriDraw pickBall(int ball) {
            // removing ball from engine.round.balls
            engine.round.balls.numbers.Remove(ball);
            return (SiriDraw) engine.drawPowerUpBall(ball);
		}
	}

}
