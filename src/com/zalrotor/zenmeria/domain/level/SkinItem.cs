/*
 * Reward that grants a skin flag. The flag is picked from the current game's skins through
 * randomUnlocked when the item is decoded; the input is not read, and collect passes straight to
 * the flag.
 */
using System;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.domain.level {
	public class SkinItem : LevelUpItem {
		public CollectableFlag skin;

		public override String ToString() => "SkinItem[" + skin + "]";

		public override void ReadExternal(AMF.IDataInput input) {
			skin = new CollectableFlag(GameController.ME.game.skins.randomUnlocked);
		}

		internal override void collect() {
			skin.collect();
		}
	}
}
