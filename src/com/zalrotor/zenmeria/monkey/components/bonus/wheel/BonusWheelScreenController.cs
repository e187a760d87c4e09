/*
 * Drives a bonus prize wheel: Awake builds the layered UI, 3D prize models and helper components
 * once, and InitBonus fills the wheel slots from a LevelUpSession and shows the spin button.
 * Clicking the button calls Spin, which takes the result from LevelController and rotates the item
 * ring until the chosen slot ends at angle zero. When the rotation finishes, EndSpin and then
 * Step2End dim the slots and call ShowPrize. ShowPrize picks an animation by the item's state and
 * chains label fades through DOTween callbacks into an outro, which calls checkAndClose to either
 * re-arm the button for a pending respin or close the screen. pActualSpin is the state all these
 * steps read.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using com.zalrotor.zenmeria.components;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.hud;
using com.zalrotor.domain.ui;
using com.zalrotor.airong.error;
using com.zalrotor.airong.dp;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.domain.controllers;
using UnityEngine.UI;
using com.zalrotor.airong.utils.statistics;
using com.zalrotor.zenmeria.monkey.domain;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.domain.domain.sound;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.domain.prize;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
	public class BonusWheelScreenController : ZENMERIAComponent
	{

		/// <summary>
		/// Set to DANCE_WOW only when a skin prize is shown; nothing in this class resets it.
		/// </summary>
		public com.zalrotor.zenmeria.components.mascots.alert.AlertType changeMonkeyAlert;

		//render

		private GameObject mBaloonsContainer;
		private GameObject mWheelItemsContainer;

		private Transform pointer;

		/// <summary>
		/// Filled in child order from WheelItems in Awake, and indexed by LevelUpSpin.index, so
		/// child order must match the session's item order.
		/// </summary>
		private List<WheelItem> mWheelItems;

		//functional
		private LevelUpSession mSession;

		/// <summary>
		/// The result of the latest Spin; null until the first click, so every prize and outro
		/// method depends on Spin having run.
		/// </summary>
		private LevelUpSpin pActualSpin = null;

		private ZalrotorMovieClip mSpinButton;

		private ZalrotorText label;
		private Vector3 labelLocalPosition;


		private GameObject coinPrize;
		private GameObject energyPrize;

		/// <summary>
		/// Canvas sorting orders used with overrideSorting: background 38 sits under the balloons
		/// at 39, then wheel base 46, pointer 47 and 3D items 48 on top.
		/// </summary>
		private const int CANVAS_BG_LEVEL = 38;
		private const int BALLONS_PARTICLE = 39;

		private const int WHEEL_UNDER_LEVEL = 45;

		private const int D3_LEVEL = 44;

		private const int D3_SEA_LEVEL = 80;

		private const int WHEEL_BASE_LEVEL = 46;
		private const int WHEEL_ITEM_LEVEL = 48;
		private const int WHEEL_POINTER_LEVEL = 47;

		private GameObject wheelGameObject;

		private ZalrotorImage iconCoin;
		private ZalrotorImage iconEnergy;

		private PowerBonus powerBonus;

		private SkinPrize skinPrize;

		private ZalrotorButton wheelButton;
		private ZalrotorParticle wheelButtonShine;
		private ZalrotorImage wheelButtonLight;

		private int playerCurrentEnergy = 0;

		private GameObject balloonContainer;
		private PrizeAnimationWheel prize;

		/// <summary>
		/// Counts tween updates of the current spin, used to space the ticking sound.
		/// </summary>
		private int spinCounter = 0;

		private void Awake ()
		{
			Image bg = gameObject.AddComponent<Image> ();
			bg.color = ColorUtils.ColorHEX (0x000000, 0.7f);

			Transform topBGA = transform.FindChild ("TopBG");
			ZalrotorImage topBGB = topBGA.gameObject.AddComponent<ZalrotorImage> ();
			topBGB.SetSprite (MonkeyAssetController.ME.GetSprite ("wheel_screen_bg_b"));

			ZalrotorImage bottomBGA = transform.FindChild ("BottomBG").gameObject.AddComponent<ZalrotorImage> ();
			bottomBGA.SetSprite (MonkeyAssetController.ME.GetSprite ("wheel_screen_bg_a"));
			Canvas bottomBGB = bottomBGA.gameObject.AddComponent<Canvas> ();
			// A separate canvas with its own sorting order keeps this background under the balloon
			// and wheel layers.
			bottomBGB.overrideSorting = true;
			bottomBGB.sortingOrder = CANVAS_BG_LEVEL;
			balloonContainer = transform.FindChild ("Baloons").gameObject;

			GameObject go = GameObject.Instantiate (MonkeyAssetController.ME.GetAsset<GameObject> ("particle_star_monkey_wheel")).gameObject.transform.gameObject;
			go.transform.SetParent (balloonContainer.transform);
			go.transform.localPosition = new Vector3 (0f, 250, 0f);

			// Each child of the star effect gets a particle wrapper and starts without playing.
			for (int i = 0; i < go.transform.childCount; i++) {
				ZalrotorParticle particle = go.transform.GetChild (i).gameObject.AddComponent<ZalrotorParticle> ();
				particle.PlayParticles (false);
			}

			balloonContainer.transform.SetOrderInLayer (BALLONS_PARTICLE);
			balloonContainer.SetActive (false);

			transform.FindChild ("Wheel/WheelBase").gameObject.AddComponent<ZalrotorImage> ().SetSprite (MonkeyAssetController.ME.GetSprite ("wheel_base"), true);

			wheelGameObject = transform.FindChild ("Wheel").gameObject;
			Canvas wheelBaseCanvas = wheelGameObject.AddComponent<Canvas> ();
			// The raycaster lets the wheel button receive clicks inside its own override-sorted
			// canvas.
			wheelBaseCanvas.gameObject.AddComponent<GraphicRaycaster> ();
			wheelBaseCanvas.overrideSorting = true;
			wheelBaseCanvas.sortingOrder = WHEEL_BASE_LEVEL;

			pointer = transform.FindChild ("Pointer");
			pointer.gameObject.AddComponent<ZalrotorImage> ().SetSprite (MonkeyAssetController.ME.GetSprite ("wheel_pointer"), true);
			Canvas pointerCanvas = pointer.gameObject.AddComponent<Canvas> ();
			pointerCanvas.overrideSorting = true;
			pointerCanvas.sortingOrder = WHEEL_POINTER_LEVEL;

			wheelButton = transform.FindChild ("Wheel/WheelButton").gameObject.AddComponent<ZalrotorButton> ();
			wheelButtonShine = wheelButton.transform.Find ("btn_shine").gameObject.AddComponent<ZalrotorParticle> ();
			wheelButtonShine.Initiate (wheelButton.transform, WHEEL_POINTER_LEVEL);
			wheelButton.transform.Find ("btA").gameObject.AddComponent<ZalrotorImage> ().SetSprite (MonkeyAssetController.ME.GetSprite ("wheel_center"), true);
			wheelButtonLight = wheelButton.transform.Find ("btB").gameObject.AddComponent<ZalrotorImage> ().SetSprite (MonkeyAssetController.ME.GetSprite ("wheel_center"), true);
			wheelButton.AddClickEvent (Spin);
			// A zero-length fade hides the button light at once; enableSpinButton later fades it
			// in.
			wheelButtonLight.image.DOFade (0f, 0f);

			mBaloonsContainer = transform.FindChild ("Baloons").gameObject;
			GameObject wheelContainer = transform.FindChild ("Wheel").gameObject;
			mWheelItemsContainer = wheelContainer.transform.FindChild ("WheelItems").gameObject;

			mWheelItems = new List<WheelItem> ();
			for (int i = 0; i < mWheelItemsContainer.transform.childCount; ++i) {
				GameObject child = (mWheelItemsContainer.transform.GetChild (i)).gameObject;
				mWheelItems.Add (child.AddComponent<WheelItem> ());
			}

			// Looked up by name in the whole scene, so this object must exist before Awake runs.
			Transform prizeContainer = GameObject.Find ("WheelPrizeContainer").transform;
			prize = prizeContainer.gameObject.AddComponent<PrizeAnimationWheel> ();
			prizeContainer.transform.localPosition = Statics.VECTOR3_ZERO;
			prizeContainer.transform.localRotation = Quaternion.identity;

			label = GameObject.Find ("BonusLabel/Label").gameObject.AddComponent<ZalrotorText> ();
			label.setShadow (new Vector2 (2, -2), ColorUtils.ColorHEX (0x000000, 1f));
			labelLocalPosition = label.transform.localPosition;

			coinPrize = GameObject.Instantiate (CommonAssetController.ME.GetAsset<GameObject> ("Chip_ingame"));
			coinPrize.transform.SetParent (prizeContainer.transform);
			coinPrize.gameObject.GetComponent<Renderer> ().sortingOrder = WHEEL_ITEM_LEVEL;
			coinPrize.transform.localScale = new Vector3 (100, 100, 100);
			coinPrize.transform.localPosition = new Vector3 (0f, 2.3f, -0.35f);
			coinPrize.transform.localRotation = Quaternion.Euler (270, 0, 0);
			coinPrize.transform.AddShadersToObject (true);

			energyPrize = GameObject.Instantiate (CommonAssetController.ME.GetAsset<GameObject> ("EnergyIcon"));
			energyPrize.transform.SetParent (prizeContainer.transform);
			energyPrize.transform.localScale = new Vector3 (17, 17, 17);
			energyPrize.transform.localPosition = new Vector3 (3.6f, 2.3f, -0.35f);
			energyPrize.transform.localRotation = Quaternion.Euler (0, 0, 0);
			energyPrize.transform.AddShadersToObject (true);

			powerBonus = this.gameObject.AddComponent<PowerBonus> ();
			powerBonus.transform.localPosition = new Vector3 (0, 0, 0);

			skinPrize = this.gameObject.AddComponent<SkinPrize> ();
			skinPrize.transform.localPosition = new Vector3 (0, 0, 0);

			iconCoin = AddImage (CommonAssetController.ME, "iconchip");
			iconCoin.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
			iconCoin.gameObject.SetActive (false);

			iconEnergy = AddImage (CommonAssetController.ME, "iconenergy");
			iconEnergy.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
			iconEnergy.gameObject.SetActive (false);

			// Puts the prize models, label and icons into their hidden starting state.
			resetPositions ();
		}

		/// <summary>
		/// Must follow Awake. Items are assigned in order, so a session with more items than wheel
		/// children throws an index error, while fewer leaves the remaining slots unchanged.
		/// </summary>
		public void InitBonus (LevelUpSession session)
		{
			mSession = session;

			int i = 0;
			foreach (LevelUpItem item in mSession.items) {
				mWheelItems [i++].Item = item;
			}

			// Balloons and button are turned on here and off again in ResetScreen.
			balloonContainer.SetActive (true);
			playerCurrentEnergy = ZENMERIAMainStats.ME.powers;
			wheelButton.gameObject.SetActive (true);
		}

		//RESETS

		private void resetLabel ()
		{
			// Clears text, spacing and position and hides the label, undoing changes the prize
			// methods make.
			label.text = "";
			label.lineSpacing = 0;
			label.transform.localPosition = labelLocalPosition;
			label.gameObject.SetActive (false);
		}

		/// <summary>
		/// Returns the coin and energy models to their poses and hides them, hides the label and
		/// coin icon, and recentres the power bonus.
		/// </summary>
		private void resetPositions ()
		{
			coinPrize.transform.localScale = new Vector3 (100, 100, 100);
			coinPrize.transform.localPosition = new Vector3 (0f, 2.3f, -0.35f);
			coinPrize.transform.localRotation = Quaternion.Euler (270, 0, 0);
			coinPrize.gameObject.SetActive (false);

			energyPrize.transform.localScale = new Vector3 (20, 20, 20);
			energyPrize.transform.localPosition = new Vector3 (3.6f, 2.3f, -0.35f);
			energyPrize.transform.localRotation = Quaternion.Euler (0, 0, 0);
			energyPrize.gameObject.SetActive (false);

			resetLabel ();

			powerBonus.transform.localPosition = new Vector3 (0, 0, 0);

			iconCoin.gameObject.SetActive (false);
		}

		//PRIZE METHODS

		private void ShowPrize ()
		{
			// Each case starts a label fade whose completion callback leads to an outro and then
			// to checkAndClose.
			switch (WheelItem.GetItemState (pActualSpin.item)) {
			case WheelItem.WheelItemState.DAUBER:
				ShowDauberPrize ();
				prize.PlayDauber ();
				ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wprize_daub_outfit"), 1.0f, .2f);
				break;

			case WheelItem.WheelItemState.GIFT:
			case WheelItem.WheelItemState.GIFT_SPECIAL:
				prize.PlayGift ();
				playGiftPrize ();
				ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wprize_chips2"), 1.0f, .2f);
				break;

			case WheelItem.WheelItemState.POWERUP_COIN:
			case WheelItem.WheelItemState.POWERUP_ENERGY:
			case WheelItem.WheelItemState.POWERUP_DARUMA:
			case WheelItem.WheelItemState.POWERUP_DICE:
			case WheelItem.WheelItemState.POWERUP_SNOWBALL:
			case WheelItem.WheelItemState.POWERUP_KATANA:
				ShowPowerUpPrize ();
				prize.PlayPowerup ();
				ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wprize_energy"), 1.0f, .2f);
				break;

			case WheelItem.WheelItemState.CHIP:
				playSimplePrize (GetPrizeValue (pActualSpin.item), WheelItem.WheelItemState.CHIP);
				prize.PlayChips ();
				ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wprize_chips1"), 1.0f, .2f);
				break;

			case WheelItem.WheelItemState.ENERGY:
				playSimplePrize (GetPrizeValue (pActualSpin.item), WheelItem.WheelItemState.ENERGY);
				prize.PlayEnergy ();
				ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wprize_energy"), 1.0f, .2f);
				break;

			case WheelItem.WheelItemState.KEY:
				ShowKeyPrize ();
				prize.PlayKey ();
				ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wprize_key"), 1.0f, .2f);
				break;

			case WheelItem.WheelItemState.SKIN:
				ShowBagPrize ();
				prize.PlaySkin ();
				ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wprize_chips2"), 1.0f, .2f);
				break;

			default:
				// An unknown state throws before collect is reached.
				throw new ZalrotorException ("Invalid Prize: " + pActualSpin.item);
			}
			// Runs right after the prize animation starts, not after it ends.
			LevelController.ME.collect ();
		}

		/// <summary>
		/// A gift shows coins first and then powers; Step2Gift and the outro are reached only
		/// through this text callback.
		/// </summary>
		private void playGiftPrize ()
		{
			MoneyItem moneyItem = (MoneyItem)pActualSpin.item;
			if (moneyItem.money.coins > 0) {
				playTextPrize ("+" + moneyItem.money.coins, 1.0f, 146, Step2Gift);
			}

			coinPrize.gameObject.SetActive (true);
		}

		/// <summary>
		/// Second gift step: swaps the coin model for the energy model and shows the powers amount
		/// after 3.4 seconds.
		/// </summary>
		private void Step2Gift ()
		{
			MoneyItem moneyItem = (MoneyItem)pActualSpin.item;
			playTextPrize ("+" + moneyItem.money.powers, 3.4f, 146, textCoinsOut);

			coinPrize.gameObject.SetActive (false);
			energyPrize.gameObject.SetActive (true);
		}

		/// <summary>
		/// Shows the new-skin text and the skin model; skinUpOut follows when the text fade ends.
		/// </summary>
		private void ShowBagPrize ()
		{
			label.lineSpacing = 0.6f;
			label.fontSize = 65;
			playTextPrize (Dictio.ME.Upper ("newSkin"), 1.1f, 170, skinUpOut);
			SkinItem skin = (SkinItem)pActualSpin.item;
			changeMonkeyAlert = com.zalrotor.zenmeria.components.mascots.alert.AlertType.DANCE_WOW;
			skinPrize.Show (skin.skin.flag, 0.4f);
		}

		/// <summary>
		/// Fades the label's Text to full alpha over 0.6 seconds after the delay, then calls the
		/// callback.
		/// </summary>
		private void playTextPrize (string value, float delay, int posY, TweenCallback callBack)
		{
			label.text = value;
			label.gameObject.SetActive (true);
			label.GetComponent<Text> ().DOFade (1, 0.6f).SetDelay (delay).OnComplete (callBack);
		}


		/// <summary>
		/// Shows the amount, fades the matching 2D icon in from zero over 0.4 seconds and shows the
		/// matching 3D model; textCoinsOut follows.
		/// </summary>
		private void playSimplePrize (string value, WheelItem.WheelItemState type)
		{
			playTextPrize ("+" + value, 1.0f, 146, textCoinsOut);

			if (type == WheelItem.WheelItemState.CHIP) {
				iconCoin.GetComponent<Image> ().DOFade (0, 0);
				iconCoin.gameObject.SetActive (true);
				iconCoin.GetComponent<Image> ().DOFade (1, 0.4f);

				coinPrize.gameObject.SetActive (true);
			} else {
				iconEnergy.GetComponent<Image> ().DOFade (0, 0);
				iconEnergy.gameObject.SetActive (true);
				iconEnergy.GetComponent<Image> ().DOFade (1, 0.4f);

				energyPrize.gameObject.SetActive (true);
			}
		}

		/// <summary>
		/// Uses the same closing path as the key prize, keyOut.
		/// </summary>
		private void ShowDauberPrize ()
		{
			label.lineSpacing = 0.6f;
			label.fontSize = 65;
			playTextPrize (Dictio.ME.Upper ("newMarker"), 0.5f, 146, keyOut);
		}

		private void ShowKeyPrize ()
		{
			label.lineSpacing = 0.6f;
			label.fontSize = 65;
			playTextPrize (Dictio.ME.Upper ("unlockGame"), 0.5f, 146, keyOut);
		}

		/// <summary>
		/// Shows the power-up text, then maps the item state to the name PowerBonus.Show receives,
		/// for example POWERUP_ENERGY gives "Plus".
		/// </summary>
		private void ShowPowerUpPrize ()
		{
			label.lineSpacing = 0.6f;
			label.fontSize = 65;
			playTextPrize (Dictio.ME.Upper ("newPowerup"), 0.3f, 150, powerUpOut);

			// Stays empty if the state is not one of the six power-ups.
			string powerUpType = "";
			switch (WheelItem.GetItemState (pActualSpin.item)) {
			case WheelItem.WheelItemState.POWERUP_COIN:
				powerUpType = "Coin";
				break;
			case WheelItem.WheelItemState.POWERUP_DICE:
				powerUpType = "Dice";
				break;
			case WheelItem.WheelItemState.POWERUP_SNOWBALL:
				powerUpType = "Snowball";
				break;
			case WheelItem.WheelItemState.POWERUP_ENERGY:
				powerUpType = "Plus";
				break;
			case WheelItem.WheelItemState.POWERUP_DARUMA:
				powerUpType = "Daruma";
				break;
			case WheelItem.WheelItemState.POWERUP_KATANA:
				powerUpType = "Katana";
				break;
			}

			powerBonus.Show (powerUpType, prize.transform);
		}

		/// <summary>
		/// For a MoneyItem, returns coins when above zero, else powers (coins 0 and powers 5 give
		/// "5"); any other item gives an empty string.
		/// </summary>
		private string GetPrizeValue (LevelUpItem item)
		{
			string valor = "";
			MoneyItem moneyItem = item as MoneyItem;
			if (moneyItem != null) {
				valor = (moneyItem.money.coins > 0) ? moneyItem.money.coins.ToString () : moneyItem.money.powers.ToString ();
			}
			return valor;
		}

		//OUTRO'S

		private void keyOut ()
		{
			// The label starts fading 2.4 seconds after its fade-in completes; the screen step
			// follows at 4.5 seconds.
			label.GetComponent<Text> ().DOFade (0, 0.4f).SetDelay (2.4f);
			checkAndClose (4.5f);
		}

		/// <summary>
		/// Fades out the label and both icons after 2.1 seconds, whichever was shown.
		/// </summary>
		private void textCoinsOut ()
		{
			label.GetComponent<Text> ().DOFade (0, 0.6f).SetDelay (2.1f);
			// The 3D coin model is hidden as soon as the icon fade starts playing, not when it
			// ends.
			iconCoin.GetComponent<Image> ().DOFade (0, 0.6f).SetDelay (2.1f).OnPlay (new TweenCallback (() => coinPrize.gameObject.SetActive (false)));
			iconEnergy.GetComponent<Image> ().DOFade (0, 0.6f).SetDelay (2.1f).OnPlay (new TweenCallback (() => energyPrize.gameObject.SetActive (false)));
			checkAndClose (4.5f);
		}

		/// <summary>
		/// Hides the label and the power bonus, then follows the same respin-or-close rule.
		/// </summary>
		private void powerUpOut ()
		{
			label.GetComponent<Text> ().DOFade (0, 0.4f).SetDelay (2.6f);
			powerBonus.Hide (4.5f);
			checkAndClose (4.5f);
		}

		/// <summary>
		/// Hides the label and the skin model, then follows the same respin-or-close rule.
		/// </summary>
		private void skinUpOut ()
		{
			label.GetComponent<Text> ().DOFade (0, 0.4f).SetDelay (2.6f);
			skinPrize.Hide (4.5f);
			checkAndClose (4.5f);
		}

		/// <summary>
		/// pendingRespin decides between keeping the screen for another spin and closing it.
		/// </summary>
		private void checkAndClose (float delay)
		{
			// Invoke looks methods up by name, so renaming enableSpinButton or resetPrize breaks
			// these calls silently.
			if (pActualSpin.pendingRespin) {
				Invoke ("enableSpinButton", delay);
				Invoke ("resetPrize", delay);
			} else {
				close (delay);
			}
		}

		/// <summary>
		/// Updates the HUD at once, resets the prize 0.1 seconds after the delay and closes the
		/// screen 1 second after it.
		/// </summary>
		private void close (float delay)
		{
			ZENMERIAHudServices.ME.updateStats ();
			Invoke ("resetPrize", delay + 0.1f);
			Invoke ("Close", delay + 1f);
		}

		/// <summary>
		/// Restores models, label and prize animation, and brings the slots that Step2End dimmed
		/// back to full.
		/// </summary>
		private void resetPrize ()
		{
			resetPositions ();
			prize.reset ();
			foreach (WheelItem w in mWheelItems)
				w.FadeImage (1.0f);
		}

		//OTHER METHODS

		private void Spin ()
		{
			// Restarts the tick count for the new spin.
			spinCounter = 0;

			// Clears tweens on the light, including the looping pulse enableSpinButton starts,
			// before fading it out and hiding it.
			wheelButtonLight.image.DOKill (false);
			wheelButtonLight.image.DOFade (0, .1f).OnComplete (() => wheelButtonLight.gameObject.SetActive (false));
			wheelButtonShine.StopParticles ();

			// Gets the spin result before the animation, so the stopping slot is known when the
			// rotation starts.
			pActualSpin = LevelController.ME.spin ();
			float prevZ = mWheelItems [pActualSpin.index].transform.localRotation.eulerAngles.z;
			ZalrotorSingleton<MonkeyMascotController>.ME.playAnima ("Wheel_dance");

			// Ten full turns backward plus the slot's own angle: a slot at z = 90 gives a target
			// of -3690, which is -90 after whole turns and cancels the slot's 90, so the slot
			// stops at zero. FastBeyond360 counts every full turn instead of taking the shortest
			// path.
			mWheelItemsContainer.transform.DORotate (new Vector3 (0.0f, 0.0f, (-3600.0f - prevZ)), 6f, RotateMode.FastBeyond360).SetEase (Ease.InOutCubic).OnComplete (EndSpin).OnUpdate (() => {
				spinCounter++;
				// Ticks on updates 1, 11, 21 and so on up to 171, so at most 18 ticks per spin,
				// spaced by frames rather than time.
				if (spinCounter % 10 == 1 && spinCounter < 180)
					ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wheel_spin"), 1f, 2f);
			});
		}

		/// <summary>
		/// Called by name through Invoke from checkAndClose when a respin is pending.
		/// </summary>
		public void enableSpinButton ()
		{
			Utils.print ("enable spin called");
			wheelButton.Enable (false, 0.8f);
			wheelButtonLight.gameObject.SetActive (true);
			wheelButtonShine.PlayParticles ();
			// Pulses the light forever (fade in over 1.2 seconds, hold 0.2, fade out over 0.5);
			// Spin clears it on the next click.
			DOTween.Sequence ()
				.Append (wheelButtonLight.image.DOFade (0f, 0f))    //in
				.AppendInterval (0.1f)
				.Append (wheelButtonLight.image.DOFade (1f, 1.2f))  //float
				.AppendInterval (0.2f)
				.Append (wheelButtonLight.image.DOFade (0f, 0.5f))  //out
				.SetLoops (-1);
		}

		/// <summary>
		/// Runs when the rotation completes: highlights the chosen slot and waits 0.5 seconds
		/// before showing the prize.
		/// </summary>
		private void EndSpin ()
		{
			pointer.DOKill (true);
			mWheelItems [pActualSpin.index].PlaySelected ();
			Invoke ("Step2End", 0.5f);
			ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip> ("wheel_stop"), 1, 0);
		}

		/// <summary>
		/// Dims every slot to 0.3 so the prize stands out; resetPrize restores them to full.
		/// </summary>
		private void Step2End ()
		{
			foreach (WheelItem w in mWheelItems)
				w.FadeImage (0.3f);

			ShowPrize ();
		}

		/// <summary>
		/// Called by name through Invoke from close.
		/// </summary>
		public void Close ()
		{
			MonkeyView.ME.CloseWheelBonus ();
		}

		/// <summary>
		/// Undoes the visibility InitBonus turned on, ready for the next session.
		/// </summary>
		public void ResetScreen ()
		{
			balloonContainer.SetActive (false);
			wheelButton.gameObject.SetActive (false);
		}

	}

}
