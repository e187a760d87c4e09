/*
 * The base for Bat power-ups. It binds them to the Bat engine, view and draw types, and gives the
 * two ways a power-up takes a number out of the round's bucket and draws it.
 */
using System.Collections.Generic;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.engine {
	public abstract class BatPowerUp : PowerUp<BatGameEngine, BatView, BatDraw> {

		protected BatPowerUpController controller { get { return BatPowerUpController.ME; } }

		/// <summary>
		/// Picks a random unmatched card number, in the given column or with the default -1,
		/// removes it from the bucket and returns it. It throws when no number is available.
		/// </summary>
		protected int removeCardBall(int column = -1) {
			List<int> availableBalls = engine.card.availableNumbersList(column);
			if (availableBalls.Count == 0)
				throw new ZalrotorException("no balls to hit in the selected column:" + column + "\n" + engine.card);
			int number = RandomUtils.removeRandom(availableBalls);
			engine.round.balls.numbers.Remove(number);
			return number;
		}

		/// <summary>
		/// The ball is removed from the bucket so normal draws cannot repeat it, then drawn and
		/// committed through drawPowerUpBall.
		/// </summary>
		protected BatDraw pickBall(int ball) {
			engine.round.balls.numbers.Remove(ball);
			return (BatDraw) engine.drawPowerUpBall(ball);
		}
	}
}
