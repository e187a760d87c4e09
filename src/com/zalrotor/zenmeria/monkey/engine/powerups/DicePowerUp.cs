using System.Collections.Generic;

using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.monkey.engine.powerups {
	
	/// <summary>
	/// Dice powerup: rolls a face and draws that many card balls at once. On WILD, it lets the view
	/// choose numbers through pickupNumber.
	/// </summary>
	public class DicePowerUp : MonkeyPowerUp {

		public const int RANDOM_1 = 1;
		public const int RANDOM_2 = 2;
		public const int RANDOM_3 = 3;
		public const int WILD = 10;
		
		/// <summary>
		/// Six faces, with 2 and 3 listed twice each, so a pick by position favours them.
		/// </summary>
		private static readonly List<int> DICE_FACES = new List<int>
		{
			RANDOM_1,
			RANDOM_2,
			RANDOM_2,
			RANDOM_3,
			RANDOM_3,
			WILD
		};
		
		private int diceValue;

		public override StatsAction action => StatsActions.MONKEY_POWERS_DICE;
		public override int flag => 3010;

		public override string ToString() => $"DicePowerUp[{diceValue},{draws}]";

		public override void process(object[] inputs) {
			if(draws.Count > 0) throw new ZalrotorException("Dice Exception=" + draws.Count);
			diceValue = RandomUtils.getRandom(DICE_FACES);
			if(diceValue == WILD) {
				view?.notifyDicePowerUpWild(this);
			} else {
				// Each draw removes a card ball, which is why canTrigger requires at least 3
				// available numbers, the largest face.
				for(int i = 0; i < diceValue; i++) {
					draws.Add((MonkeyDraw) engine.drawPowerUpBall(removeCardBall()));
				}
				view?.notifyDicePowerUpRandom(diceValue, draws);
			}
		}

		public void pickupNumber(int number) {
			MonkeyDraw draw;
			draws.Add(draw = pickBall(number));
			view?.notifyDicePowerUpWildDraw(draw);
		}

		public override bool canTrigger(int previousTriggers) { return engine.card.availableNumbers >= 3; }
	}
}
