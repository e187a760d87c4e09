/*
 * Reward that grants the current game's next power flag, chosen when the item is decoded; the
 * input itself is not read.
 */
using System;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.domain.level {
	public class PowerItem : LevelUpItem {
		public CollectableFlag power;

		public override String ToString() => "PowerItem[" + power + "]";

		public override void ReadExternal(AMF.IDataInput input) {
			power = new CollectableFlag(GameController.ME.game.powers.nextUnlocked);
		}

		/// <summary>
		/// After collecting the flag, makes it the preferred power and asks the HUD services to
		/// rerun the cards.
		/// </summary>
		internal override void collect() {
			power.collect();
			PowerUpServices.MEE.producePreferredPower(power.flag);
			DomainContext.ME.hudServices.rerunCards();
		}
	}
}
