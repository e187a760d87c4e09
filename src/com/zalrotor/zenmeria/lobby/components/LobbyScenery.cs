/*
 * Adds image components to the BG1 and BG2 children on wake and fills them from the common asset
 * controller: BG1 gets the "bglobby2" sprite and BG2 gets "bglobby1".
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.lobby.components {
	public class LobbyScenery : MonoBehaviour {
		public void Awake(){
			transform.FindChild("BG1").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bglobby2"), false);
			transform.FindChild("BG2").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bglobby1"), false);
		}
	}
}
