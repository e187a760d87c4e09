/*
 * The instructions panel of the bat game. After the base Awake, it sets the bat end sprite, the
 * localized end label and the header's position and size.
 */
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components.gamesettings;
using UnityEngine;

namespace com.zalrotor.zenmeria.bat.components.gamesettings {
	public class BatInstructions : Instructions {
		protected override void Awake() {
			base.Awake();
			endbg.SetSprite(BatAssetController.ME.GetSprite("helpend"), true);
			endlabel.text = Dictio.ME.Get("endLabel");
			infoHeader.transform.localPosition = new Vector3(0, 100, -57.07f);
			infoHeader.size = new Vector2(436, 45.2f);
		}
	}
}
