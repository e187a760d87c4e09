/*
 * A flashlight power-up over four overlapping 3x3 quarters of the card.
 * retrieveAvailableFlashlights lists the quarters that still have an unmatched slot. process takes
 * the chosen quarter from inputs[0], draws the number at a random unmatched slot in it, and
 * notifies the view. An instance can draw only once.
 */
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.engine.powerups {
	// The player picks one of four flashlights; it lights a quarter of the card and the bat marks one number there.
	public class FlashlightPowerUp : BatPowerUp {
		/// <summary>
		/// Slot indexes are row*5 + column. The quarters share the middle row and column, so centre
		/// slot 12 lies in all four.
		/// </summary>
		private static readonly List<List<int>> TARGET_INDEXES = new List<List<int>> {
			new List<int> { 0, 1, 2, 5, 6, 7, 10, 11, 12 },
			new List<int> { 2, 3, 4, 7, 8, 9, 12, 13, 14 },
			new List<int> { 10, 11, 12, 15, 16, 17, 20, 21, 22 },
			new List<int> { 12, 13, 14, 17, 18, 19, 22, 23, 24 }
		};

		public override StatsAction action => StatsActions.BAT_POWERS_FLASHLIGHT;
		public override int flag => 3013;

		public override string ToString() => "FlashlightPowerUp[" + draw?.index + "]";

		private List<int> targetAvailableIndexes(int target) {
			List<int> availableIndexes = engine.card.availableIndexes();
			return TARGET_INDEXES[target].Where(ix => availableIndexes.Contains(ix)).ToList();
		}

		public List<int> retrieveAvailableFlashlights() {
			List<int> result = new List<int>();
			for (int i = 0; i < TARGET_INDEXES.Count; i++)
				if (targetAvailableIndexes(i).Count > 0)
					result.Add(i);
			return result;
		}

		public override void process(object[] inputs) {
			// Once draw is set, a second process call throws.
			if (draw != null)
				throw new ZalrotorException();

			// inputs[0] must be an int from 0 to 3, or the cast or the lookup throws.
			List<int> indexes = targetAvailableIndexes((int) inputs[0]);
			if (indexes.Count == 0)
				throw new ZalrotorException("no slot lit by flashlight " + inputs[0]);

			draw = pickBall(engine.card.numberAt(RandomUtils.getRandom(indexes)));
			view?.notifyFlashlightPowerUpDraw(draw);
		}

		/// <summary>
		/// Triggers while any quarter still has an unmatched slot.
		/// </summary>
		public override bool canTrigger(int previousTriggers) => retrieveAvailableFlashlights().Count > 0;
	}
}
