using System.Collections.Generic;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.engine.powerups {
	// Mushrooms grow new power-up spots on the card for the rest of the round.
	public class MushroomPowerUp : BatPowerUp {
		public const int MUSHROOMS = 3;

		public override StatsAction action => StatsActions.BAT_POWERS_MUSHROOM;
		public override int flag => 3015;

		public override string ToString() => "MushroomPowerUp[]";

		public override void process(object[] inputs) {
			// Up to MUSHROOMS spots; the list sent to the view may be shorter.
			List<int> spots = controller.createMushroomSpots(MUSHROOMS);
			view?.notifyMushroomPowerUpSpots(spots);
		}

		/// <summary>
		/// At least one candidate must exist, so process creates one or more spots.
		/// </summary>
		public override bool canTrigger(int previousTriggers) => controller.canCreateMushroomSpots();
	}
}
