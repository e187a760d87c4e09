/*
 * The mascot alert of the bat game: the shared MascotAlert drawn with BatAssetController's assets.
 */
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components.mascots.alert;

namespace com.zalrotor.zenmeria.bat.components.mascot {
	public class BatMascotAlert : MascotAlert<BatAssetController> {
		protected override BatAssetController assetController {
			get { return BatAssetController.ME; }
		}
	}
}
