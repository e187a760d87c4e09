/*
 * Binds the shared GameSettingsPanel to BatView and the bat asset controller, which the base class
 * reads through assetController.
 */
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.components.gamesettings;

namespace com.zalrotor.zenmeria.bat.components.gamesettings {
	public class BatGameSettingsPanel : GameSettingsPanel<BatView, BatAssetController> {
		protected override BatAssetController assetController {
			get { return BatAssetController.ME; }
		}
	}
}
