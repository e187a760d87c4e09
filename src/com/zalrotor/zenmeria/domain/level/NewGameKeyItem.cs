/*
 * Reward that unlocks the next game in the catalog; it carries no data of its own.
 */
using System;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.domain.level {
	public class NewGameKeyItem : LevelUpItem {
		public override String ToString() => "NewGameKeyItem[]";

		public override void ReadExternal(AMF.IDataInput input) { }
		/// <summary>
		/// Looked up again on each access, so the game shown and the game unlocked come from
		/// separate calls.
		/// </summary>
		public ZENMERIAGamee game => GameCatalog.ME.nextUnlockedGame();

		internal override void collect() {
			GameCatalog.ME.unlock(game);
		}
	}
}
