/*
 * Builds the info panel shown under a lobby game. Awake instantiates the GameInfo prefab and wires
 * its buttons, labels, balloons and completion stars, and Initiate then fills them from one game's
 * counts. A null game shows only the soon panel. Any other game shows the access panel with
 * daubers, powers and skins as available/total, each with a star when complete. The three small
 * buttons open one balloon at a time through ShowBalloon, which closes it again after two seconds.
 * AccessButton adds this component, reparents its container and hooks btPlay to the lobby.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.games;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.lobby.controllers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.lobby.components.access
{
	public class GameInfo : ZENMERIAComponent
	{
		private ZalrotorText labelDaubers;

		private ZalrotorText labelPowers;

		private ZalrotorText labelSkins;

		private GameObject displayDaubers;

		private GameObject displayPowers;

		private GameObject displaySkins;

		private ZalrotorButton btMarker;

		private ZalrotorButton btPower;

		private ZalrotorButton btSkin;

		/// <summary>
		/// Counts as available/total text, for example 3/5, used to build the labels.
		/// </summary>
		private string gamePowers;

		private string gameSkins;

		private string gameDaubers;

		private ZalrotorImage completeStarMarker;

		private ZalrotorImage completeStarEnergy;

		private ZalrotorImage completeStarSkin;

		private Canvas canvas;

		private GameObject accessGame;

		private GameObject blockedGame;

		private GameObject soonGame;

		public ZalrotorButton btPlay;

		/// <summary>
		/// Key of the open balloon, so that a second tap on the same button closes it instead of
		/// reopening it.
		/// </summary>
		private string currentBalloon;

		/// <summary>
		/// Root of the instantiated prefab; Awake does not parent it under this component's object,
		/// and AccessButton does that.
		/// </summary>
		public GameObject container { get; set; }

		/// <summary>
		/// Child paths such as Canvas/accessGame/btPlay must exist in the GameInfo prefab; all
		/// three balloons share the popup_play background.
		/// </summary>
		public void Awake()
		{
			container = Object.Instantiate(LobbyAssetController.ME.GetAsset<GameObject>("GameInfo"));
			canvas = container.transform.FindChild("Canvas").gameObject.GetComponent<Canvas>();
			canvas.transform.localPosition = Statics.VECTOR3_ZERO;
			GameObjectUtils.AddShadersToObject(container.transform);
			accessGame = container.transform.FindChild("Canvas/accessGame").gameObject;
			accessGame.transform.Find("bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(LobbyAssetController.ME.GetSprite("container_play"));
			blockedGame = container.transform.FindChild("Canvas/blockedGame").gameObject;
			soonGame = container.transform.FindChild("Canvas/soonGame").gameObject;
			btMarker = accessGame.transform.FindChild("btMarker").gameObject.AddComponent<ZalrotorButton>();
			btPower = accessGame.transform.FindChild("btPower").gameObject.AddComponent<ZalrotorButton>();
			btSkin = accessGame.transform.FindChild("btSkin").gameObject.AddComponent<ZalrotorButton>();
			displayDaubers = accessGame.transform.FindChild("displayMarker").gameObject;
			displayDaubers.transform.Find("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(LobbyAssetController.ME.GetSprite("popup_play"));
			displayPowers = accessGame.transform.FindChild("displayPower").gameObject;
			displayPowers.transform.Find("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(LobbyAssetController.ME.GetSprite("popup_play"));
			displaySkins = accessGame.transform.FindChild("displaySkin").gameObject;
			displaySkins.transform.Find("Image").gameObject.AddComponent<ZalrotorImage>().SetSprite(LobbyAssetController.ME.GetSprite("popup_play"));
			labelDaubers = displayDaubers.transform.FindChild("label").gameObject.AddComponent<ZalrotorText>();
			labelPowers = displayPowers.transform.FindChild("label").gameObject.AddComponent<ZalrotorText>();
			labelSkins = displaySkins.transform.FindChild("label").gameObject.AddComponent<ZalrotorText>();
			// Best-fit text in the labels may shrink no smaller than size 15.
			labelDaubers.currentText.resizeTextMinSize = 15;
			labelPowers.currentText.resizeTextMinSize = 15;
			labelSkins.currentText.resizeTextMinSize = 15;
			btPlay = accessGame.transform.FindChild("btPlay").gameObject.AddComponent<ZalrotorButton>();
			btPlay.SetSprites(new Sprite[2]
			{
				LobbyAssetController.ME.GetSprite("btplay"),
				LobbyAssetController.ME.GetSprite("btplay_hit")
			});
			btPlay.Enable(value: true);
			completeStarMarker = accessGame.transform.FindChild("completeStarMarker").gameObject.AddComponent<ZalrotorImage>();
			completeStarMarker.SetSprite(LobbyAssetController.ME.GetSprite("stardauber"));
			completeStarEnergy = accessGame.transform.FindChild("completeStarEnergy").gameObject.AddComponent<ZalrotorImage>();
			completeStarEnergy.SetSprite(LobbyAssetController.ME.GetSprite("starpower"));
			completeStarSkin = accessGame.transform.FindChild("completeStarSkin").gameObject.AddComponent<ZalrotorImage>();
			completeStarSkin.SetSprite(LobbyAssetController.ME.GetSprite("starcloth"));
		}

		/// <summary>
		/// Needs the parts built by Awake, which AddComponent runs first. Exactly one of the access
		/// and soon panels ends up active, and blocked is turned off on both paths.
		/// </summary>
		public void Initiate(Gamee gamee, AccessButtonInfo previousGamee)
		{
            ZENMERIAGamee gameeTemp = (ZENMERIAGamee)gamee;
			if (gamee == null)
			{
				accessGame.gameObject.SetActive(value: false);
				blockedGame.gameObject.SetActive(value: false);
				soonGame.gameObject.SetActive(value: true);
				return;
			}
            gamePowers = gameeTemp.powers.availables + "/" + gameeTemp.powers.total;
            gameSkins = gameeTemp.skins.availables + "/" + gameeTemp.skins.total;
            gameDaubers = gameeTemp.daubers.availables + "/" + gameeTemp.daubers.total;
			accessGame.gameObject.SetActive(value: true);
			blockedGame.gameObject.SetActive(value: false);
			soonGame.gameObject.SetActive(value: false);
			labelDaubers.text = Dictio.ME.Upper("markers") + " " + gameDaubers;
			labelPowers.text = Dictio.ME.Upper("powers") + " " + gamePowers;
			labelSkins.text = Dictio.ME.Upper("skins") + " " + gameSkins;
			btMarker.AddClickEvent(delegate
			{
				ShowBalloon("daubers");
			});
			btPower.AddClickEvent(delegate
			{
				ShowBalloon("powers");
			});
			btSkin.AddClickEvent(delegate
			{
				ShowBalloon("skins");
			});
			btMarker.Enable(value: true);
			btPower.Enable(value: true);
			btSkin.Enable(value: true);
			HideAllBallons();
            // A star appears when a count is complete, for example 5/5 or more, and stays hidden
            // for 4/5.
            completeStarMarker.gameObject.SetActive(gameeTemp.daubers.availables >= gameeTemp.daubers.total);
            completeStarEnergy.gameObject.SetActive(gameeTemp.powers.availables >= gameeTemp.powers.total);
            completeStarSkin.gameObject.SetActive(gameeTemp.skins.availables >= gameeTemp.skins.total);
		}

		private void HideAllBallons()
		{
			displayDaubers.gameObject.SetActive(value: false);
			displayPowers.gameObject.SetActive(value: false);
			displaySkins.gameObject.SetActive(value: false);
		}

		private void ShowBalloon(string str)
		{
			ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("botao_v2"));
			// The pending two-second hide is cancelled first, so an earlier balloon's timer cannot
			// close the new one. Invoke and CancelInvoke find the method by its name string, so
			// renaming HideAllBallons breaks both calls.
			base.CancelInvoke("HideAllBallons");
			HideAllBallons();
			// Tapping the button of the balloon already open closes it, because all balloons were
			// hidden above and only the key is cleared here.
			if (currentBalloon == str)
			{
				currentBalloon = "";
				return;
			}
			currentBalloon = str;
			switch (str)
			{
			case "daubers":
				// Each balloon grows from scale 0 to 0.1 over 0.2 seconds.
				displayDaubers.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ZERO;
				displayDaubers.gameObject.SetActive(value: true);
				displayDaubers.GetComponent<RectTransform>().DOScale(0.1f, 0.2f);
				break;
			case "powers":
				displayPowers.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ZERO;
				displayPowers.gameObject.SetActive(value: true);
				displayPowers.GetComponent<RectTransform>().DOScale(0.1f, 0.2f);
				break;
			case "skins":
				displaySkins.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ZERO;
				displaySkins.gameObject.SetActive(value: true);
				displaySkins.GetComponent<RectTransform>().DOScale(0.1f, 0.2f);
				break;
			}
			// Closes the balloon after 2 seconds unless another tap cancels this first.
			base.Invoke("HideAllBallons", 2f);
		}
	}
}
