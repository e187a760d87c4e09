/*
 * Request that announces a level-up. In one batch it writes the current game, the new level,
 * whether skins, daubers and powers still have locked entries, and the catalog's hasUnlockedGame
 * flag.
 */
using AMF;
using com.zalrotor.domain.domain;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.domain.level {
	public class LevelUpTrigger : RequestDto {
		public int level;

		public LevelUpTrigger(int level = 0) {
			this.level = level;
		}

		public override void WriteExternal(IDataOutput output) {
			output.WriteBatch(GameController.ME.game, level, GameController.ME.game.skins.hasLocked, GameController.ME.game.daubers.hasLocked, GameController.ME.game.powers.hasLocked, GameCatalog.ME.hasUnlockedGame);
		}
	}
}
