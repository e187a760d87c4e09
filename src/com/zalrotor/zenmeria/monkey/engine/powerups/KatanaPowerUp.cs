using System.Collections.Generic;

using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.monkey.engine.powerups {
	
	/// <summary>
	/// Katana powerup: draws the card numbers the last draw was missing for a pattern.
	/// </summary>
	public class KatanaPowerUp : MonkeyPowerUp {
		
		public override StatsAction action => StatsActions.MONKEY_POWERS_KATANA;
		public override int flag => 3012;

		public override string ToString() => $"KatanaPowerUp[]";

		public override void process(object[] inputs) {
			MonkeyDraw lastDraw = engine.LastMonkeyDraw;
			if(lastDraw == null) throw new ZalrotorException();
			if(draws.Count > 0) throw new ZalrotorException();
			List<BingoTuple> missingSlots = lastDraw.missingSlots();
			if(missingSlots.Count == 0) throw new ZalrotorException();
			
			MonkeyCard card = (MonkeyCard)engine.card;
			HashSet<int> uniques = new HashSet<int>();
			foreach (BingoTuple missingSlot in missingSlots) {
				// The HashSet skips a number already picked, so a number that fills two missing
				// slots is drawn once.
				if(uniques.Add(card.numberAt(missingSlot))) draws.Add(pickBall(card.numberAt(missingSlot)));
			}
			
			view?.notifyKatanaPowerUpMissingSlots(draws);
		}

		/// <summary>
		/// Matches the preconditions in process, so a powerup allowed here does not throw there.
		/// </summary>
		public override bool canTrigger(int previousTriggers) {
			MonkeyDraw lastDraw = engine.LastMonkeyDraw;
			return lastDraw != null && lastDraw.missingSlots().Count > 0;
		}
	}
}
