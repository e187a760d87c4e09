/*
 * The dauber panel of the bat game. It plugs BatAssetController, BatView and the BAT_DAUBERS flags
 * into the shared ZENMERIADauberPanel. It builds the art names and number colors for each dauber.
 * While the dauber view is on, the game settings are disabled.
 */
using System.Collections.Generic;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.bat.components.dauber {
	public class BatDauberPanel : ZENMERIADauberPanel<BatAssetController, BatView> {
		protected override BatAssetController assetController {
			get { return BatAssetController.ME; }
		}
		protected override BatView view {
			get { return BatView.ME; }
		}

		/// <summary>
		/// These getter-only properties are set once, in the constructor below.
		/// </summary>
		public override string dauberKey { get; }
		public override List<string> dauberNameList { get; }
		public override List<string> dauberParticleNameList { get; }
		public override List<int> dauberNumberColor { get; }
		public override List<int> dauberNumberMarkedColor { get; }
		protected override int[] ZENMERIAFlagInvetoryDauberItems { get; }

		public BatDauberPanel() : base() {
			dauberKey = "batDauber";
			dauberNameList = new List<string>();
			dauberParticleNameList = new List<string>();
			dauberNumberColor = new List<int>();
			dauberNumberMarkedColor = new List<int>();

			// the art names of the daubers are not in the tree: db_1 .. db_10 and their mark particles
			for (int i = 1; i <= ZENMERIAFlagInventory.BAT_DAUBERS.Length; i++) {
				// The four lists get one entry for each BAT_DAUBERS flag, so index i-1 in every
				// list belongs to the flag at that same index.
				dauberNameList.Add("db_" + i);
				dauberParticleNameList.Add("bat_mark_" + i);
				// Every dauber gets the same pair of number colors, one unmarked and one marked.
				dauberNumberColor.Add(0x0);
				dauberNumberMarkedColor.Add(0xffffff);
			}

			// Assigned after the lists, from the same array that set the loop's length, so the
			// counts always match.
			ZENMERIAFlagInvetoryDauberItems = ZENMERIAFlagInventory.BAT_DAUBERS;
		}

		protected override void CheckNewDaubers() => view.gameSettings.CheckNewsDaubers();

		/// <summary>
		/// The settings are disabled before the dauber view opens.
		/// </summary>
		protected override void EnableDauberOnView() {
			view.gameSettings.Disable();
			view.OnDauber();
		}

		/// <summary>
		/// The settings are enabled again only after the dauber view has closed.
		/// </summary>
		protected override void DisableDauberOnView() {
			view.OffDauber();
			view.gameSettings.Enable();
		}
	}
}
