using System.Linq;
using System.Collections.Generic;

using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.monkey.engine.powerups {
	
	/// <summary>
	/// Snowball powerup: the player picks one of four target areas, and up to two free card cells
	/// in it are drawn.
	/// </summary>
	public class SnowballPowerUp : MonkeyPowerUp {
		/// <summary>
		/// Four groups of eight card indexes that overlap at their edges. Read as the 5x5 grid of
		/// the pattern strings, each is a corner 3x3 block without the centre index 12.
		/// </summary>
		static readonly List<List<int>>  TARGET_INDEXES = new List<List<int>>{new List<int>{0, 1, 2, 5, 6, 7, 10, 11},
																			   new List<int>{2, 3, 4, 7, 8, 9, 13, 14},
																			   new List<int>{10, 11, 15, 16, 17, 20, 21, 22},
																			   new List<int>{13, 14, 17, 18, 19, 22, 23, 24}};
		public override StatsAction action => StatsActions.MONKEY_POWERS_SNOWBALL;
		public override int flag => 3011;

		public override string ToString() => "SnowballPowerUp[]";

		public List<int> getAvailableTargets() {
			List<int> availableIndexes = engine.card.availableIndexes();
			List<int> result = new List<int>();
			for(int i = 0; i < 4; i++) {
				// A target counts as available when at least one of its indexes is still free on
				// the card.
				if(TARGET_INDEXES[i].Count(ix => availableIndexes.Contains(ix)) >= 1) result.Add(i);
			}
			return result;
		}

		private List<int> getTargetAvailableIndexes(int target) {
			List<int> availableIndexes = engine.card.availableIndexes();
			return TARGET_INDEXES[target].Where(ix => availableIndexes.Contains(ix)).ToList();
		}

		public override void process(object[] inputs) {
			if(draws.Count > 0) throw new ZalrotorException();
			// inputs[0] is the chosen target, 0 to 3, as returned by getAvailableTargets.
			int target = (int)inputs[0];
			List<int> availableTargetIndexes = getTargetAvailableIndexes(target);
			if(availableTargetIndexes.Count < 1) throw new ZalrotorException();
			MonkeyCard card = (MonkeyCard)engine.card; 
			// At most two cells are drawn. With 1 free index max is 1, and with 5 free it is 2.
			int max = availableTargetIndexes.Count > 2 ? 2 : availableTargetIndexes.Count;
			for(int i = 0; i < max; i++) {
				draws.Add(pickBall(card.numberAt(availableTargetIndexes.removeRandom())));
			}
			view?.notifySnowballPowerUpDraws(draws);
		}

		public override bool canTrigger(int previousTriggers) { return getAvailableTargets().Count > 0; }
	}
}
