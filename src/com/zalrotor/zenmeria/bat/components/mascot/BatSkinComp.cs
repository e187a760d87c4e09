/*
 * The skin picker of the bat game. It feeds the bat asset controller and the BAT_SKINS flags to
 * the shared SkinComp. The chosen skin and the back press go on to BatMascotController after the
 * base class has handled them.
 */
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.components.mascots.skin;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.components.mascot {
	public class BatSkinComp : SkinComp<BatAssetController, BatGameEngine> {
		protected override BatAssetController assetController {
			get { return BatAssetController.ME; }
		}

		protected override int[] ZENMERIAFlagInventorySkins {
			get { return ZENMERIAFlagInventory.BAT_SKINS; }
		}

		protected override void OnSkinChoice(SkinSlot target) {
			base.OnSkinChoice(target);
			BatMascotController.ME.ApplySkin(target.skinId);
		}

		protected override void OnDown() {
			base.OnDown();
			BatMascotController.ME.SkinBackEvent();
		}
	}
}
