/*
 * Level-up reward that grants a dauber flag to the player.
 */
using System;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.domain.level {
	public class DauberItem : LevelUpItem {
		public CollectableFlag dauber;
		public int fontColor;

		public override String ToString() => "DauberItem[" + dauber + "]";

		/// <summary>
		/// Reads nothing from the input. The dauber is picked from the current game's daubers
		/// through randomUnlocked at decode time, so a game must already be selected.
		/// </summary>
		public override void ReadExternal(AMF.IDataInput input) {
			dauber = new CollectableFlag(GameController.ME.game.daubers.randomUnlocked);
		}

		internal override void collect() {
			dauber.collect();
		}
	}
}
