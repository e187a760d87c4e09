/*
 * Runs a bonus prize wheel screen. Awake builds the backgrounds, wheel, pointer, spin button,
 * prize models and icons once, and InitBonus fills the wheel slots from a LevelUpSession and
 * spawns the animated scenery. A click on the button runs Spin, which gets the result from
 * LevelController, turns the item container ten times plus the won slot's angle, and then runs
 * EndSpin, which highlights the slot and shows the prize half a second later. Each prize
 * presentation chains DOTween callbacks into a fade-out method that calls checkAndClose. That call
 * either re-arms the button for a pending respin or schedules Close. pActualSpin is set by Spin
 * and read by every later step, so no prize method may run before a spin.
 */
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.mascots.alert;
using DG.Tweening;
using com.zalrotor.zenmeria.siri.main;
using System.Collections.Generic;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.airong.error;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{

	public class BonusWheelScreenController : ZENMERIAComponent
	{

		//alerta do siri
		public AlertType changeSiriAlert = AlertType.NONE;

		//Contêineres de GameObjects
		private GameObject mBaloonsContainer;
		private GameObject mWheelItemsContainer;

		//Referências hardcode de GameObjects
		private Transform pointer;

		//Listas internas de objetos da tela
		private List<WheelItem> mWheelItems;

		//Internal Classes
		private LevelUpSession mSession;
		private LevelUpSpin pActualSpin;

		//Internal Controls
		private ZalrotorMovieClip mSpinButton;

		private ZalrotorText label;
		private Vector3 labelLocalPosition;

		private GameObject coinPrize;
		private GameObject energyPrize;

		/// <summary>
		/// Sorting levels for the overridden canvases and renderers: balloons 39, bottom background
		/// 42, tree 44, animated wheel base 45, wheel canvas 46, pointer 47, prize models 48, sea
		/// 80.
		/// </summary>
		const int CANVAS_BG_LEVEL = 42;
		const int BALLONS_PARTICLE = 39;



		// Animator Controllers
		const int WHEEL_UNDER_LEVEL = 45;
		const int D3_LEVEL = 44;
		const int D3_SEA_LEVEL = 80;

		// Wheel Base
		const int WHEEL_BASE_LEVEL = 46;
		const int WHEEL_ITEM_LEVEL = 48;
		const int WHEEL_POINTER_LEVEL = 47;

		GameObject wheelBaseAnimator;
		GameObject treeAnimator;
		GameObject seaAnimator;

		GameObject wheelGameObject;

		ZalrotorImage iconCoin;
		ZalrotorImage iconEnergy;

		ZalrotorButton btIconCoin;
		ZalrotorButton btIconEnergy;

		PowerBonus powerBonus;
		SkinPrize skinPrize;

		ZalrotorButton wheelButton;
		ZalrotorParticle wheelButtonShine;
		ZalrotorImage wheelButtonLight;

		int playerCurrentEnergy;
		GameObject balloonContainer;

		PrizeAnimationWheel prize;

		/// <summary>
		/// Seconds that every fade-out step passes to checkAndClose, PowerBonus.Hide and
		/// SkinPrize.Hide.
		/// </summary>
		float delayClose = 3.8f;


		void Awake ()
		{



			//bgTrees
			Image wheelBG = gameObject.transform.gameObject.AddComponent<Image>();
			wheelBG.color = ColorUtils.ColorHEX(0x000000,0.7f);

			//bg
			ZalrotorImage bg_Top = transform.FindChild("TopBG").gameObject.AddComponent<ZalrotorImage>();
			bg_Top.SetSprite(SiriAssetController.ME.GetSprite("wheel_screen_bg_b"), false);

			ZalrotorImage bg_Mid = transform.FindChild("MidBG").gameObject.AddComponent<ZalrotorImage>();
			bg_Mid.SetSprite(SiriAssetController.ME.GetSprite("wheel_screen_bg_a"), false);

			ZalrotorImage bg_Bottom = transform.FindChild("BottomBG").gameObject.AddComponent<ZalrotorImage>();
			bg_Bottom.SetSprite(SiriAssetController.ME.GetSprite("wheel_screen_mid_a"), false);
			// The extra Canvas with overrideSorting lets this image use its own sortingOrder
			// instead of inheriting the parent canvas order.
			Canvas bg_BottomCanvas = bg_Bottom.gameObject.AddComponent<Canvas>();
			bg_BottomCanvas.overrideSorting = true;
			bg_BottomCanvas.sortingOrder = CANVAS_BG_LEVEL;

			// Balloon particles are created once and kept hidden until InitBonus activates them;
			// ResetScreen hides them again.
			balloonContainer = GameObject.Instantiate(SiriAssetController.ME.GetAsset<GameObject>("particle_group_balloon")).gameObject;
			for (int i = 0; i < balloonContainer.transform.childCount; i++) {
				ZalrotorParticle r = balloonContainer.transform.GetChild (i).gameObject.AddComponent<ZalrotorParticle>();
				r.PlayParticles(false, 0);
				r.transform.SetOrderInLayer (BALLONS_PARTICLE);
			}
			balloonContainer.SetActive (false);

			//WheelBase Canvas
			transform.FindChild("Wheel/WheelBase").gameObject.AddComponent<ZalrotorImage>().SetSprite(SiriAssetController.ME.GetSprite("wheel_base"), true);
			wheelGameObject = transform.FindChild("Wheel").gameObject;


			Canvas wheelCanvas = wheelGameObject.AddComponent<Canvas>();
			// A nested canvas with overridden sorting needs its own GraphicRaycaster, or the spin
			// button inside it gets no clicks; ThreeD lets 3D colliders in front block those
			// clicks.
			GraphicRaycaster fx = wheelCanvas.gameObject.AddComponent<GraphicRaycaster>();
			fx.blockingObjects = GraphicRaycaster.BlockingObjects.ThreeD;
			wheelCanvas.overrideSorting = true;
			wheelCanvas.sortingOrder = WHEEL_BASE_LEVEL;

				
			//Ponteiro
			pointer = transform.FindChild("Pointer");
			pointer.gameObject.AddComponent<ZalrotorImage>().SetSprite(SiriAssetController.ME.GetSprite("wheel_pointer"), true);

			Canvas pointerCanvas = pointer.gameObject.AddComponent<Canvas>();
			pointerCanvas.overrideSorting = true;
			pointerCanvas.sortingOrder = WHEEL_POINTER_LEVEL;


			//Sets Components and Events
			wheelButton = transform.FindChild("Wheel/WheelButton").gameObject.AddComponent<ZalrotorButton>();
			wheelButtonShine = wheelButton.transform.Find("btn_shine").gameObject.AddComponent<ZalrotorParticle>();
			wheelButtonShine.Initiate(wheelButton.transform, WHEEL_POINTER_LEVEL);
			wheelButton.transform.Find("btA").gameObject.AddComponent<ZalrotorImage>().SetSprite(SiriAssetController.ME.GetSprite("bttn_A"), true);
			wheelButtonLight = wheelButton.transform.Find("btB").gameObject.AddComponent<ZalrotorImage>().SetSprite(SiriAssetController.ME.GetSprite("bttn_B"), true);
			wheelButton.AddClickEvent (Spin);
			// A zero-length fade leaves the light fully transparent, so it only appears when
			// enableSpinButton pulses it.
			wheelButtonLight.image.DOFade (0, 0);


			mBaloonsContainer = transform.FindChild("Baloons").gameObject;
			GameObject wheel = transform.FindChild("Wheel").gameObject;
			mWheelItemsContainer = wheel.transform.FindChild("WheelItems").gameObject;
			mWheelItemsContainer = wheel.transform.FindChild("WheelItems").gameObject;
			mWheelItems = new List<WheelItem>();
			// One WheelItem per child, in child order; this order must match the spin indices from
			// LevelController and the order in which InitBonus assigns session items.
			for (int i = 0; i < mWheelItemsContainer.transform.childCount; i++) {
				GameObject parent = mWheelItemsContainer.transform.GetChild (i).gameObject;
				mWheelItems.Add (parent.AddComponent<WheelItem> ());
			}

			// GameObject.Find searches the whole scene by name, so this object must exist and be
			// active when Awake runs.
			Transform prizeContainer = GameObject.Find ("WheelPrizeContainer").transform;
			prize = prizeContainer.gameObject.AddComponent<PrizeAnimationWheel> ();
			prizeContainer.transform.localPosition =Statics.VECTOR3_ZERO;
			prizeContainer.transform.localRotation = Quaternion.identity;

			prize.bonusWheel = this;

			//Label
			label = GameObject.Find("BonusLabel/Label").gameObject.AddComponent<ZalrotorText>();
			label.setShadow (new Vector2(2, -2), ColorUtils.ColorHEX(0x00000000, 1f));
			labelLocalPosition = label.transform.localPosition;

			// Prepara o prêmio da roleta
			coinPrize = GameObject.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("Chip_ingame")).gameObject;

			// The coin model's scale, position and rotation are repeated in resetPositions, which
			// restores them after each prize.
			coinPrize.transform.SetParent (prizeContainer.transform);
			coinPrize.gameObject.GetComponent<Renderer>().sortingOrder = WHEEL_ITEM_LEVEL;

			coinPrize.transform.localScale = new Vector3 (100f, 100f, 100f);
			coinPrize.transform.localPosition = new Vector3(0, 2.3f, -0.35f);
			coinPrize.transform.localRotation = Quaternion.Euler (270, 0, 0);
			coinPrize.transform.AddShadersToObject (true);

			energyPrize = GameObject.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("EnergyIcon")).gameObject;
			energyPrize.transform.SetParent (prizeContainer.transform);
			energyPrize.transform.localScale = new Vector3 (17f, 17f, 17f);
			energyPrize.transform.localPosition = new Vector3(3.6f, 2.3f, -0.35f);
			energyPrize.transform.localRotation = Quaternion.Euler (0, 0, 0);
			energyPrize.transform.AddShadersToObject (true);






			// The prize models act as buttons: a click starts PlayAnimation for that prize type.
			// playSimplePrize enables them once they are shown.
			btIconCoin = coinPrize.gameObject.AddComponent<ZalrotorButton> ();
			btIconEnergy = energyPrize.gameObject.AddComponent<ZalrotorButton> ();
			powerBonus = gameObject.AddComponent<PowerBonus>();
			powerBonus.transform.localPosition = new Vector3(0,0,0);


			skinPrize = gameObject.AddComponent<SkinPrize>();
			skinPrize.transform.localPosition = new Vector3(0,0,0);

			iconCoin = AddImage(CommonAssetController.ME, "iconchip");
			iconCoin.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
			iconCoin.gameObject.SetActive (false);

		    iconEnergy = AddImage(CommonAssetController.ME, "iconenergy");
			iconEnergy.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
			iconEnergy.gameObject.SetActive (false);

			// These lambdas read pActualSpin inside PlayAnimation, so a click is only valid after
			// a spin has finished.
			btIconCoin.AddClickEvent(()=>PlayAnimation(WheelItem.WheelItemState.CHIP ));
			btIconEnergy.AddClickEvent(()=>PlayAnimation( WheelItem.WheelItemState.ENERGY ));

			resetPositions ();

		}


		//Atribuição do levelup
		public void InitBonus (LevelUpSession session)
		{
			// The session's items are assigned to slots in order. A session with more items than
			// slots throws on the index; with fewer, the trailing slots keep whatever item they
			// had.
			mSession = session;

			int index=0;
			foreach (LevelUpItem i in mSession.items) {
				mWheelItems [index++].Item= i;
			}





			// The scenery is created on every call and destroyed only by ResetScreen, so each
			// InitBonus should be paired with a ResetScreen.
			wheelBaseAnimator = GameObject.Instantiate( SiriAssetController.ME.GetAsset<GameObject>("wheel_base")).gameObject;
			wheelBaseAnimator.AddComponent<ZalrotorPuppetAnimator>().Initiate("wheel_base", SiriAssetController.ME, WHEEL_UNDER_LEVEL);
			// Here the position is set before parenting, and SetParent keeps world position by
			// default, so these numbers act as world coordinates. The sea below sets its values
			// after parenting, so they are relative to this screen.
			wheelBaseAnimator.transform.localPosition = new Vector3(-0.2f, 0.4375f, 10);
			wheelBaseAnimator.transform.localScale = new Vector3(1.125f, 1.125f, 1.125f);
			wheelBaseAnimator.transform.SetParent(transform);


			treeAnimator = GameObject.Instantiate( SiriAssetController.ME.GetAsset<GameObject>("tree")).gameObject;
			treeAnimator.AddComponent<ZalrotorPuppetAnimator>().Initiate("tree", SiriAssetController.ME, D3_LEVEL);
			treeAnimator.transform.localPosition = new Vector3(-8.2f, 0.475f, 10);
			treeAnimator.transform.localScale = new Vector3(1f, 1f, 1f);
			treeAnimator.transform.SetParent(transform);


			seaAnimator = GameObject.Instantiate( SiriAssetController.ME.GetAsset<GameObject>("sea")).gameObject;
			seaAnimator.AddComponent<ZalrotorPuppetAnimator>().Initiate("sea", SiriAssetController.ME, D3_SEA_LEVEL);
			seaAnimator.transform.SetParent(transform);
			seaAnimator.transform.localPosition = new Vector3(-12f, 17.2f, 10);
			seaAnimator.transform.localScale = new Vector3(45f, 45f, 45f);

			balloonContainer.SetActive (true);

			playerCurrentEnergy = ZENMERIAMainStats.ME.powers;

			// ResetScreen hides the button, and this call shows it again for the new session.
			wheelButton.gameObject.SetActive (true);
		}

		//Reseta label
		private void resetLabel(){
			label.text = "";
			label.lineSpacing = 0.0f;
			label.transform.localPosition = labelLocalPosition;
			label.gameObject.SetActive (false);
		}

		//Reseta posicao, escala e visibilidade do item especial
		private void resetPositions(){
			
			//Moeda
			coinPrize.transform.localScale = new Vector3 (100f, 100f, 100f);
			// Starting y is 2.3; playSimplePrize bobs the model between here and y 1, and
			// PlayAnimation moves it to world y 1.7.
			coinPrize.transform.localPosition = new Vector3(0, 2.3f, -0.35f);
			coinPrize.transform.localRotation = Quaternion.Euler (270, 0, 0);
			coinPrize.gameObject.SetActive (false);

			//Energia
			energyPrize.transform.localScale = new Vector3 (20f, 20f, 20f);
			energyPrize.transform.localPosition = new Vector3(3.6f, 2.3f, -0.35f);
			energyPrize.transform.localRotation = Quaternion.Euler (0, 0, 0);
			energyPrize.gameObject.SetActive (false);

			//Powerup
			resetLabel ();
			powerBonus.transform.localPosition = new Vector3(0,0,0);

			//Chip
			iconCoin.gameObject.SetActive (false);
		}

		private void ShowPrize()
		{
			// Each state gets its own opening. Dauber, gift and skin only set the prize state and
			// wait for a later PlayAnimation call. Power-ups open PowerBonus, chip and energy show
			// a clickable model, and the key shows text that closes by itself through keyOut.
			prize.SetState (WheelItem.GetItemState(pActualSpin.item));
			switch (WheelItem.GetItemState( pActualSpin.item)){
			case WheelItem.WheelItemState.DAUBER:
				
				break;
			case WheelItem.WheelItemState.GIFT:
			case WheelItem.WheelItemState.GIFT_SPECIAL:

				break;
			case WheelItem.WheelItemState.POWERUP_CLAW:
			case WheelItem.WheelItemState.POWERUP_CLOUD:
			case WheelItem.WheelItemState.POWERUP_LEAF:
			case WheelItem.WheelItemState.POWERUP_ROCKET:
			case WheelItem.WheelItemState.POWERUP_SHELL:
			case WheelItem.WheelItemState.POWERUP_SUN:

				ShowPowerUpPrize ();
				break;
			case WheelItem.WheelItemState.CHIP:
				playSimplePrize (WheelItem.WheelItemState.CHIP);
				break;
			case WheelItem.WheelItemState.ENERGY:
				playSimplePrize (WheelItem.WheelItemState.ENERGY);
				break;
			case WheelItem.WheelItemState.KEY:
				ShowKeyPrize ();
				SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_key"), 1f, 0.2f);
				break;
			case WheelItem.WheelItemState.SKIN:

				break;
			default:
				// Reached for any state not listed above, with the item in the message.
				throw new ZalrotorException("Invalid Prize: " + pActualSpin.item );
			}
		}

		public void PlayAnimation(WheelItem.WheelItemState type){

			Utils.log ("PLAY ANIMATION: " + type);
			// Entered from a click on the chip or energy model, or from PowerBonus collection,
			// which always passes POWERUP_SUN. Every power-up case shares one branch, so the label
			// text is the same whatever power was won.
			prize.PlayAnimation (type);

			switch (type)
			{
			case WheelItem.WheelItemState.DAUBER:

				label.lineSpacing = 0.6f;
				label.fontSize = 65;
				playTextPrize (Dictio.ME.Upper("newMarker"), 0.5f, 146, keyOut);
				break;
			case WheelItem.WheelItemState.GIFT:
			case WheelItem.WheelItemState.GIFT_SPECIAL:

				MoneyItem gift = (MoneyItem)pActualSpin.item;

				// With coins at zero no text is queued, so neither Step2Gift nor any close step
				// runs from this branch.
				if (gift.money.coins > 0) playTextPrize("+" + gift.money.coins, 1f, 146, Step2Gift);
				coinPrize.gameObject.SetActive (true);
				break;
			case WheelItem.WheelItemState.POWERUP_CLAW:
			case WheelItem.WheelItemState.POWERUP_CLOUD:
			case WheelItem.WheelItemState.POWERUP_LEAF:
			case WheelItem.WheelItemState.POWERUP_ROCKET:
			case WheelItem.WheelItemState.POWERUP_SHELL:
			case WheelItem.WheelItemState.POWERUP_SUN:
				label.lineSpacing = 0.6f;
				label.fontSize = 65;
				playTextPrize (Dictio.ME.Upper("newPowerup"), 0.3f, 150, powerUpOut);
				break;
			case WheelItem.WheelItemState.CHIP:
				playTextPrize ("+" + GetPrizeValue(pActualSpin.item), 1f, 146, textCoinsOut);
				// DOKill stops the endless yoyo bob from playSimplePrize before the model moves to
				// world y 1.7.
				coinPrize.transform.DOKill ();
				coinPrize.transform.DOMoveY (1.7f, 0.5f);
				break;
			case WheelItem.WheelItemState.ENERGY:
				playTextPrize ("+" + GetPrizeValue(pActualSpin.item), 1f, 146, textCoinsOut);				
				energyPrize.transform.DOKill ();
				energyPrize.transform.DOMoveY (1.7f, 0.5f);
				break;
				
			case WheelItem.WheelItemState.SKIN:

				label.lineSpacing = 0.6f;
				label.fontSize = 65;
				playTextPrize (Dictio.ME.Upper("newSkin"), 1.1f, 170, skinUpOut);

				SkinItem skin = (SkinItem)pActualSpin.item;
				changeSiriAlert = AlertType.CHANGE_SKIN;
				skinPrize.Show (skin.skin.flag, 0.4f);
				SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_chips2"), 1f, 0.2f);
				break;
			case WheelItem.WheelItemState.KEY:
				label.lineSpacing = 0.6f;
				label.fontSize = 65;
				playTextPrize (Dictio.ME.Upper("newGame"), 1.1f, 170, textKeyOut);
				SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_key"), 1f, 0.2f);
				break;

			}

			//Stats
			if (pActualSpin.item.GetType () == typeof(PowerItem) && ZENMERIAMainStats.ME.powers < 5) {
				int extraPower = 5 - ZENMERIAMainStats.ME.powers;
				CollectableMoney extraPowers = new Powers (extraPower, StatsAction.ENERGY_BONUS);
				extraPowers.collect ();
			}

			// Runs on every PlayAnimation call, whatever the prize type.
			LevelController.ME.collect ();
		}

		private void playTextPrize(string value , float delay , int posY, TweenCallback callBack)
		{
			label.text = value;
			label.gameObject.SetActive (true);
			// The label fades to full opacity over 0.6 s after the given delay, and callBack then
			// runs the next step in the chain.
			label
				.GetComponent<Text>()
				.DOFade(1, 0.6f)
				.SetDelay(delay)
				.OnComplete(callBack);
		}

		private void playSimplePrize(WheelItem.WheelItemState type){
			
			if (type == WheelItem.WheelItemState.CHIP) {
				Image img = iconCoin.GetComponent<Image> ();
				// Setting alpha to 0 at once and then fading over 0.4 s makes the icon appear
				// smoothly even if it was left visible.
				img.DOFade (0f, 0f);
				iconCoin.gameObject.SetActive (true);

				img.DOFade (1f, 0.4f);
				coinPrize.gameObject.SetActive (true);
				// A loop count of -1 with Yoyo bobs the model between y 2.3 and 1 every 2 s, until
				// PlayAnimation kills the tween.
				coinPrize.transform.DOLocalMoveY (1f, 2f).SetLoops (-1, LoopType.Yoyo);

				btIconCoin.Enable (false, 0.8f);

			} else {
				Image img = iconEnergy.GetComponent<Image> ();
				img.DOFade (0f, 0f);
				iconEnergy.gameObject.SetActive (true);

				img.DOFade (1f, 0.4f);
				energyPrize.gameObject.SetActive (true);
				energyPrize.transform.DOLocalMoveY (1f, 2f).SetLoops (-1, LoopType.Yoyo);

				btIconEnergy.Enable (false, 0.8f);

			}

		}

		private void HideCoinPrize()
		{
			coinPrize.gameObject.SetActive (false);
		}

		private void HideEnergyPrize()
		{
			energyPrize.gameObject.SetActive (false);
		}

		private void ShowKeyPrize()
		{
			label.lineSpacing = 0.6f;
			label.fontSize = 65;
			playTextPrize (Dictio.ME.Upper("unlockGame"), 0.5f, 146, keyOut);
		}

		private void ShowPowerUpPrize()
		{	
			// Stays empty for any state outside the six power-ups; ShowPrize only calls this for
			// those six.
			string powerName = "";
			switch (WheelItem.GetItemState(pActualSpin.item)){
			case WheelItem.WheelItemState.POWERUP_CLAW:
				powerName = "Claw";
				break;
			case WheelItem.WheelItemState.POWERUP_SHELL:
				powerName = "Shell";
				break;
			case WheelItem.WheelItemState.POWERUP_ROCKET:
				powerName = "Rocket";
				break;
			case WheelItem.WheelItemState.POWERUP_CLOUD:
				powerName = "Cloud";
				break;
			case WheelItem.WheelItemState.POWERUP_LEAF:
				powerName = "Leaf";
				break;
			case WheelItem.WheelItemState.POWERUP_SUN:
				powerName = "Sun";
				break;
			}
			powerBonus.Show (powerName, prize.transform);
			// The callback is set after Show, so collection leads to PlayAnimation and from there
			// to powerUpOut.
			powerBonus.OnCollect = OnClickPowerBonus;
		}

		private void OnClickPowerBonus(){
			PlayAnimation(WheelItem.WheelItemState.POWERUP_SUN);
		}

		private void Step2Gift()
		{
			MoneyItem gift = (MoneyItem)pActualSpin.item;
			// Second stage of a gift: it shows the powers amount 3.4 s later and swaps the coin
			// model for the energy model.
			playTextPrize ("+" + gift.money.powers, 3.4f, 146, textCoinsOut);

			coinPrize.gameObject.SetActive (false);
			energyPrize.gameObject.SetActive (true);
		}


		private string GetPrizeValue(LevelUpItem item){

			string prizeValue = ""; 
			var simplePrize = item as MoneyItem;

			if (simplePrize != null)
				prizeValue = simplePrize.money.coins > 0 ? simplePrize.money.coins.ToString() : simplePrize.money.powers.ToString();

			return prizeValue;
		}

		private void keyOut()
		{
			label.GetComponent<Text>().DOFade(0f, 0.4f).SetDelay(2.4f);
			checkAndClose (delayClose);
		}

		private void textCoinsOut()
		{
			label.GetComponent<Text>().DOFade(0f, 0.6f).SetDelay(2.1f);
			// OnPlay fires when the delayed fade actually starts, 2.1 s later, and hides the model
			// then. Both models are hidden, whichever one was shown.
			iconCoin.GetComponent<Image>().DOFade (0f, 0.6f).SetDelay(2.1f).OnPlay (HideCoinPrize);
			iconEnergy.GetComponent<Image>().DOFade (0f, 0.6f).SetDelay(2.1f).OnPlay (HideEnergyPrize);
			checkAndClose (delayClose);
		}

		private void textKeyOut()
		{
			label.GetComponent<Text>().DOFade(0f, 0.6f).SetDelay(2.1f);
			checkAndClose (delayClose);
		}
	

		private void powerUpOut()
		{
			label.GetComponent<Text>().DOFade(0f, 0.4f).SetDelay(2.6f);
			powerBonus.Hide (delayClose);
			checkAndClose (delayClose);
		}

		private void skinUpOut()
		{
			label.GetComponent<Text>().DOFade(0f, 0.4f).SetDelay(2.6f);
			skinPrize.Hide (delayClose);
			checkAndClose (delayClose);
		}

		private void checkAndClose(float delay)
		{
			//if this spin is a respin
			if (pActualSpin.pendingRespin == true) {

				// Invoke finds methods by their string name, so renaming enableSpinButton,
				// resetPrize, Close or Step2End breaks these calls without any compile error.
				Invoke ("enableSpinButton", delay);

				Invoke ("resetPrize", delay);

			} else {
				close (delay);
			}

		}

			

		private void close(float delay)
		{
			var viewController = ZENMERIAHudServices.ME as ZENMERIAHudServices;
			// Stats are pushed to the HUD at once. The prize is cleared 0.1 s after the delay and
			// the screen closes 1 s after it, so with delayClose 3.8 that is 3.9 s and 4.8 s.
			viewController.updateStats ();

			Invoke ("resetPrize", delay + 0.1f);
			Invoke("Close", delay + 1f);
		}

		private int spinCounter = 0;

		private void resetPrize()
		{
			resetPositions ();
			prize.reset ();
			// Undoes the 0.3 dimming from Step2End.
			foreach (WheelItem w in mWheelItems) w.FadeImage (1f);
		}
		private void Spin () {

			// Restarts the counter that spin() uses to space out the ticking sound.
			spinCounter = 0;

			wheelButtonLight.image.DOKill ();
			wheelButtonLight.image.DOFade (0f, 0.1f).OnComplete (()=>wheelButtonLight.gameObject.SetActive (false));
			wheelButtonShine.StopParticles ();

			pActualSpin = LevelController.ME.spin();
			// The won slot's own angle. Rotating the container to minus that angle brings the slot
			// back to zero.
			float startAmount = mWheelItems [pActualSpin.index].transform.localRotation.eulerAngles.z;


			ZalrotorSingleton<SiriMascotController>.ME.PlaySpecificAnima("WheelDance", SiriMascot.EYE_ANIMATE.NONE, 0.2f, SiriMascot.MOUTH_ANIMATE.NONE, 0.2f);
			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wheel_button"), 1f, 0f);

			// The rotation uses FastBeyond360 to an absolute target, so the wheel turns about ten
			// full clockwise turns over 6 s. For example, a slot at z 72 gives a target of -3672,
			// which ends at -72 so that the slot's angle comes to 0.
			mWheelItemsContainer.transform.DORotate(new Vector3(0,0,-3600 - startAmount), 6, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic).OnComplete(EndSpin).OnUpdate(spin);
		}


		public void enableSpinButton(){

			Utils.print ("enable spin called");

			wheelButton.Enable (false, 0.8f);
			wheelButtonLight.gameObject.SetActive (true);
			wheelButtonShine.PlayParticles (true);

			// The light pulses forever: it snaps to transparent, waits 0.1 s, fades in over 1.2 s,
			// holds 0.2 s and fades out over 0.5 s, about 2 s per cycle.
			DOTween.Sequence ()
				.Append (wheelButtonLight.image.DOFade (0f, 0))
				.AppendInterval (0.1f)
				.Append (wheelButtonLight.image.DOFade (1f, 1.2f))
				.AppendInterval (0.2f)
				.Append (wheelButtonLight.image.DOFade (0f, 0.5f))
				.SetLoops (-1);
		}

		//Spin chegando ao fim
		private void EndSpin()
		{

			// Passing true completes any running pointer tween instead of just stopping it, so the
			// pointer ends at its final pose.
			pointer.DOKill (true);

			//Itens transparentes e o item sorteado reproduz efeito
			mWheelItems[pActualSpin.index].PlaySelected();

			//Mostra prêmio
			Invoke("Step2End", 0.5f);

			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wheel_stop"), 1f, 0f);
		}

		private void Step2End()
		{
			// Dims every slot to 0.3 alpha, after PlaySelected has already started on the won
			// slot; resetPrize restores all of them to 1.
			foreach (WheelItem w in mWheelItems) w.FadeImage (0.3f);
			ShowPrize ();
		}

		//Fecha a tela
		public void Close()
		{
			SiriView.ME.CloseWheelBonus ();
		}

		private void spin()
		{			
			// Counts tween updates and plays the tick on update 1, 11, 21 and so on up to 171,
			// which is 18 ticks. Because it counts frames, the spacing in time depends on the
			// frame rate.
			if (++spinCounter % 10 == 1 && spinCounter < 180) SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wheel_spin"), 1f, 2f);
		}

		public void ResetScreen()
		{
			
			// Destroys only the scenery spawned by InitBonus; the objects built in Awake stay for
			// the next session.
			Destroy (wheelBaseAnimator);
			Destroy (treeAnimator);
			Destroy (seaAnimator);

			balloonContainer.SetActive (false);

			wheelButton.gameObject.SetActive (false);
		}


	}
}
