using System;
using System.Linq;
using System.Collections.Generic;

using com.zalrotor.airong.ds;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.monkey.engine.powerups {
	
	/// <summary>
	/// Energy powerup: marks three random free card indexes. Matching all three grants 3 Powers and
	/// a 60 additional payout.
	/// </summary>
	public class EnergyPowerUp : MonkeyPowerUp {
		public const int ENERGIES = 3;
		public const int INDEXES = 3;

		public readonly List<int> indexes = new List<int>();
		private bool collected;

		public override StatsAction action => StatsActions.MONKEY_POWERS_ENERGY;
		public override int flag => 3008;
		
		public override string ToString() => "EnergyPowerUp[" + collected + " " + indexes.Aggregate("", (str, ball) => str + "," + ball) + " ]";

		public void matchIndex(int index) {
			if(indexes.Remove(index)) {
				// The second argument is the progress: after the first match, 3 - 2 = 1.
				view?.notifyEnergyPowerUpSlotMatch(index, ENERGIES - indexes.Count);
				if(indexes.Count == 0) {
					collect(new Powers(ENERGIES));
					view?.notifyEnergyPowerUpReleased(ENERGIES);
					collected = true;
					// Resets the engine slot so a new energy powerup can trigger.
					engine.energyPower.reset();
				}
			}
		}

		public override void process(object[] inputs) {
			if(indexes.Count > 0) throw new ZalrotorException();
			List<int> availableIndexes = engine.card.availableIndexes();
			// removeRandom takes from a local list, so the engine's card list is not changed here.
			for(int i = 0; i < INDEXES; i++) indexes.Add(availableIndexes.removeRandom());
			
			engine.energyPower.produce(this);
			view?.notifyEnergyPowerUpSet(indexes);
		}
		public override int additionalPayout => collected ? 60 : 0;

		public override bool canTrigger(int previousTriggers) {
			// At least 3 balls must remain so all three slots can still be hit. For example, 30
			// default balls with 28 drawn leaves 2, which is not enough.
			bool enoughBolasParaScore = engine.onExtra ? engine.defaultBalls + engine.extraDraws - engine.round.draws >= 3 : engine.defaultBalls - engine.round.draws >= 3;
			return engine.energyPower.idle && engine.card.availableIndexes().Count >= 3 && enoughBolasParaScore;
		}
	}
}
