/*
 * Builds the lobby menu and keeps its daily-bonus button current. Awake links three popup screens
 * to CommonAssetController, loads the lobby sprite sheet, picks background music, and wires the
 * Powers, Daily, Tourney (disabled) and Store buttons, placing some by device ratio. It then
 * starts the store button's endless drift and creates the lobby navigator. SetClock sets the daily
 * button's look from BonusController and reruns whenever ZENMERIAMain raises updateTimeBonus.
 * CheckLabelNew toggles the "new" badge on checkExistNewLabel. OnDestroy drops both subscriptions;
 * the game-round hooks return null or do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using com.zalrotor.zenmeria.stats;
using DG.Tweening;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.domain.bonus;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.airong.view;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.lobby.controllers;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.literals;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.main;
using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.engine;
using PaySdk;
using com.zalrotor.zenmeria.lobby.components.access;
using com.zalrotor.zenmeria.components.level;
using com.zalrotor.zenmeria.component;
using com.zalrotor.domain.ui;

namespace com.zalrotor.zenmeria.lobby.main
{
    public class LobbyView : View
    {
        /// <summary>
        /// Set in Awake to the instance that woke last; LobbyEngine.view returns this field.
        /// </summary>
        public static LobbyView ME;

        /// <summary>
        /// Starting local position of the store button, taken before the drift tweens begin; each
        /// tween aims at an offset from this point rather than from the current position, so the
        /// button never wanders more than 10 units from it.
        /// </summary>
        private Vector3 mButtonStoreInitPos;

        ZalrotorButton mButtonStore;
        ZalrotorButton mButtonPowers;
        ZalrotorText mLabelPowers;
        ZalrotorButton mButtonDaily;
        ZalrotorText mLabelDaily;
        ZalrotorButton mButtonTourney;
        ZalrotorText mLabelTourney;
		ZalrotorText timeField;
		ZalrotorText labelNew;

		/// <summary>
		/// Endless shake sequence shown while the bonus is ready; kept so SetClock and OnDestroy
		/// can kill it.
		/// </summary>
		Sequence bounceClock;
        public override LevelBar getLevelBar() {
            return null;
        }

        protected override void Awake()
        {
            // The base View setup runs before this view registers itself and builds its UI.
            base.Awake();
            LobbyView.ME = this;
            // The screens are linked here, before any button can call trigger on them.
            Screens.STORE_SCREEN.link(typeof(com.zalrotor.zenmeria.components.popup.store.StoreScreenController), CommonAssetController.ME);
            Screens.POWER_UP_SCREEN.link(typeof(com.zalrotor.zenmeria.components.popup.powerup.PowerupScreenController), CommonAssetController.ME);
            Screens.TIME_BONUS_SCREEN.link(typeof(com.zalrotor.zenmeria.components.popup.timebonus.TimeBonusScreenController), CommonAssetController.ME);
            // The sprite sheet must be set before the LobbyAssetController.GetSprite calls below.
            LobbyAssetController.ME.SetSpriteSheet(new string[]{"lobbyA"});
            GameObject.Find("LobbyScenery").AddComponent<com.zalrotor.zenmeria.lobby.components.LobbyScenery>();
            Transform menu = GameObject.Find("LobbyMenu").transform;
            List<AudioClip> backgroundMusics = new List<AudioClip>();
            backgroundMusics.Add(Resources.Load<AudioClip>("Loader/PipaVB_Trilha_v2")); //musica default               
            backgroundMusics.Add(LobbyAssetController.ME.GetAsset<AudioClip>("zenmeria_alt_lobby_music")); //musica alternativa
            List<AudioClip> aList = backgroundMusics;
            // If either lobby track is already playing, it keeps playing; otherwise one of the
            // two, such as the default track, is chosen at random and faded in. For example,
            // coming back with a game track playing gives a random lobby track.
            if(null == SoundController.ME.CurrentPlayingMusic || (SoundController.ME.CurrentPlayingMusic != aList[0] && SoundController.ME.CurrentPlayingMusic != aList[1])) {
                int aRandomIndex = RandomUtils.getRandomIndex(aList);
                SoundController.ME.FadeChangeMusic(aList[aRandomIndex], 1, 1);
            }

            mButtonPowers = menu.Find("PowersButton").gameObject.AddComponent<ZalrotorButton>();
            mButtonPowers.SetSprites(new Sprite[]{CommonAssetController.ME.GetSprite("iconenergy")});
            mButtonPowers.AddClickEvent(PowerHandler);
            mButtonPowers.Enable(true, 0.8f);

            mLabelPowers = menu.Find("PowersLabel").gameObject.AddComponent<ZalrotorText>();
            // Centres the label under its button by taking the button's x and keeping the label's
            // own y.
            mLabelPowers.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                mButtonPowers.GetComponent<RectTransform>().anchoredPosition.x, 
                mLabelPowers.GetComponent<RectTransform>().anchoredPosition.y
            );
            mLabelPowers.text = Dictio.ME.Get("powers").ToUpper();

            // Clones the NewItemLabel asset together with its ZalrotorText; the copy is parented
            // to the powers button and stays hidden until CheckLabelNew shows it.
            labelNew = GameObject.Instantiate<ZalrotorText>(
                CommonAssetController.ME.GetAsset<GameObject>("NewItemLabel").AddComponent<ZalrotorText>()
            );
            labelNew.transform.SetParent(mButtonPowers.transform);
            labelNew.transform.localPosition = new Vector3(-43.7f, 96, -0.5f);
            labelNew.transform.localScale = Statics.VECTOR3_ONE;
            labelNew.text = Dictio.ME.Get("new").ToLower();
			labelNew.gameObject.SetActive(false);

            mButtonDaily = menu.Find("DailyButton").gameObject.AddComponent<ZalrotorButton>();
			mButtonDaily.SetSprites(new Sprite[] { LobbyAssetController.ME.GetSprite("bonusicon") });
            mButtonDaily.AddClickEvent(DailyHandler);
            mButtonDaily.Enable(true, 0.8f);
            // The daily button's x is a fraction of the canvas width that depends on the device
            // class: 0.33 for long-ratio devices, 0.4 for tablets and 0.37 otherwise, with y kept.
            // Long ratio is tested first, so a device flagged both ways gets 0.33. For example, a
            // CanvasScale.x of 1000 on a tablet gives x = 400.
            if(VariantController.ME.DeviceIsLongRatio)
                mButtonDaily.GetComponent<RectTransform>().localPosition = new Vector2(  
                    VariantController.ME.CanvasScale.x * 0.33f,
                    mButtonDaily.GetComponent<RectTransform>().localPosition.y
                );
            else if(VariantController.ME.DeviceIsTablet)
                mButtonDaily.GetComponent<RectTransform>().localPosition = new Vector2(  
                    VariantController.ME.CanvasScale.x * 0.4f,
                    mButtonDaily.GetComponent<RectTransform>().localPosition.y
                );
            else
                mButtonDaily.GetComponent<RectTransform>().localPosition = new Vector2(  
                    VariantController.ME.CanvasScale.x * 0.37f,
                    mButtonDaily.GetComponent<RectTransform>().localPosition.y
                );

            mLabelDaily = menu.Find("DailyLabel").gameObject.AddComponent<ZalrotorText>();
            // Runs after the button has been moved, so the label follows the button's new x.
            mLabelDaily.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                mButtonDaily.GetComponent<RectTransform>().anchoredPosition.x, 
                mLabelDaily.GetComponent<RectTransform>().anchoredPosition.y
            );
            mLabelDaily.text = Dictio.ME.Get("bonus").ToUpper();

            mButtonTourney = menu.Find("TourneyButton").gameObject.AddComponent<ZalrotorButton>();
			mButtonTourney.SetSprites(new Sprite[] { LobbyAssetController.ME.GetSprite("bttourney"), LobbyAssetController.ME.GetSprite("bttourney_hit"), LobbyAssetController.ME.GetSprite("bttourney_off") });
            // The tourney button gets sprites but no click handler and starts disabled.
            mButtonTourney.Disable();
            // Mirrors the daily button's placement with negative fractions, so both buttons sit
            // symmetrically about the centre.
            if (VariantController.ME.DeviceIsLongRatio)
                mButtonTourney.GetComponent<RectTransform>().localPosition = new Vector2(  
                    VariantController.ME.CanvasScale.x * -0.33f,
                    mButtonTourney.GetComponent<RectTransform>().localPosition.y
                );
            else if (VariantController.ME.DeviceIsTablet)
                mButtonTourney.GetComponent<RectTransform>().localPosition = new Vector2(
                    VariantController.ME.CanvasScale.x * -0.4f,
                    mButtonTourney.GetComponent<RectTransform>().localPosition.y
                );
            else
                mButtonTourney.GetComponent<RectTransform>().localPosition = new Vector2(
                    VariantController.ME.CanvasScale.x * -0.37f,
                    mButtonTourney.GetComponent<RectTransform>().localPosition.y
                );

            mLabelTourney = menu.Find("TourneyLabel").gameObject.AddComponent<ZalrotorText>();
            mLabelTourney.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                mButtonTourney.GetComponent<RectTransform>().anchoredPosition.x, 
                mLabelTourney.GetComponent<RectTransform>().anchoredPosition.y
            );
            mLabelTourney.text = Dictio.ME.Get("tourney").ToUpper();
			mLabelTourney.color = ColorUtils.ColorHEX(0x2197DF);

            mButtonStore = menu.Find("StoreButton").gameObject.AddComponent<ZalrotorButton>();
			mButtonStore.transform.FindChild("Text").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Get("store").ToUpper();
			mButtonStore.SetSprites(new Sprite[] { LobbyAssetController.ME.GetSprite("btstore")});
			// Captured before animButtons runs at the end of Awake, so the drift centres on the
			// layout position.
			mButtonStoreInitPos = mButtonStore.transform.localPosition;
            mButtonStore.AddClickEvent(StoreHandler);
            mButtonStore.Enable(true, 0.8f);

			menu.Find("Footer").gameObject.AddComponent<ZalrotorImage>().SetSprite(LobbyAssetController.ME.GetSprite("footerlobby"), true);
		
			// The countdown text lives under the daily button and must exist before SetClock runs
			// below.
			timeField = mButtonDaily.transform.Find("Time").gameObject.AddComponent<ZalrotorText>();

			SetClock ();

			new GameObject("LobbyNavigator").AddComponent<LobbyNavigator>().Initiate();

			animButtons();

			// Both subscriptions are removed in OnDestroy, so the events don't call into a
			// destroyed view.
			ZENMERIAMain.ME.updateTimeBonus += NotifyTimeBonusUpdate;
			ZENMERIAMain.ME.checkExistNewLabel += CheckLabelNew;

			// Called once now, because the event only covers later changes.
			CheckLabelNew ();

			CommonAssetController.ME.VerifyLocutionBundle ("defaultmalelocutionassets");
        }

        public override void notifyPowerUpTrigger(object powerup, BingoTuple tuple) {

        }

		//checa se existe novo item em relação aos vistos
		public void CheckLabelNew(){
			// The badge shows when any power flag in SIRI_POWERS is both present and recent; an
			// empty list, or no match, hides it.
			if( ZENMERIAFlagInventory.SIRI_POWERS.Any ( t => com.zalrotor.domain.domain.stats.FlagsController.ME.contains(t) && com.zalrotor.domain.domain.stats.FlagsController.ME.isRecent(t) ) ){
				labelNew.gameObject.SetActive (true);
			}
			else labelNew.gameObject.SetActive (false);
		}

        void OnEnable() {
        }
		#region BUTTONS
		void StoreHandler()
        {
			SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>("botao_v2") );
			// Passes the store screen a Carry that wraps a single true.
			Screens.STORE_SCREEN.trigger(new Carry(new object[] { true }));			
        }

        void PowerHandler()
        {
			SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>("botao_v2") );
			Screens.POWER_UP_SCREEN.trigger();
        }
		#endregion
                                                                  
        void DailyHandler()
        {
			SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>("botao_v2") );
			Screens.TIME_BONUS_SCREEN.trigger();
        }

        /// <summary>
        /// Starts three independent tween chains on the store button, each of which restarts itself
        /// on completion, so they run for the life of the object.
        /// </summary>
        private void animButtons(){
		rotateBallon();
		moveBallonXPos();
		moveBallonYPos();
		}

		private void rotateBallon(){
			// Rotates to an absolute random angle between -5 and 5 degrees over 2 seconds, then
			// picks a new angle, so the tilt never builds up.
			mButtonStore
			.transform.DORotate(new Vector3 (0, 0, RandomUtils.generateRandomInRange(-5,5)), 2, RotateMode.Fast)
			.SetEase(Ease.OutSine)
			.OnComplete(rotateBallon);
		}

		private void moveBallonXPos() {
			// Moves to a random x within 10 units of the start over a random 1 to 5 seconds; x and
			// y use separate durations, so the path wanders rather than repeating.
			mButtonStore.transform.DOLocalMoveX (mButtonStoreInitPos.x + RandomUtils.generateRandomInRange(-10,10), RandomUtils.generateRandomInRange(1,5))
			.SetEase(Ease.OutSine).OnComplete (moveBallonXPos);
		}

		private void moveBallonYPos() {
			mButtonStore.transform.DOLocalMoveY (mButtonStoreInitPos.y + RandomUtils.generateRandomInRange(-10,10), RandomUtils.generateRandomInRange(1,5))
			.SetEase(Ease.OutSine).OnComplete (moveBallonYPos);
		}

		public void SetClock() {
			// Stops any running ClockCount and kills the shake without completing it, so that only
			// one countdown or shake is ever active after the call.
			this.StopAllCoroutines ();
			if (bounceClock != null)
				bounceClock.Kill (false);
			bounceClock = null;

			// Three cases follow: bonus data with time left shows a countdown, bonus data with no
			// time left shows the ready icon and shake, and no bonus data shows a loading text and
			// requests it.
			if (BonusController.ME.bonus != null) {
				if (BonusController.ME.bonus.secondsToGo (0) > 0) {
					mButtonDaily.SetSprites(new Sprite[] { LobbyAssetController.ME.GetSprite("bonusicon") });
					mButtonDaily.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(144, 140);
					timeField.gameObject.SetActive (true);
					// secondsToGo(0) is read a second time here, and that value seeds the
					// countdown.
					this.StartCoroutine (ClockCount (BonusController.ME.bonus.secondsToGo (0)));
				} else {
					mButtonDaily.SetSprites(new Sprite[] { LobbyAssetController.ME.GetSprite("bonusicon2") });
					mButtonDaily.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(133, 143);
					// Shakes the anchored position for 1 second (strength 25 x 1, vibrato 80,
					// randomness 90, fading out), pauses 1 second, and loops forever (-1) until it
					// is killed.
					bounceClock = DOTween.Sequence()
					.Append(mButtonDaily.GetComponent<RectTransform>().DOShakeAnchorPos(1, new Vector2(25, 1), 80, 90, false, true))
					.AppendInterval(1)
					.SetLoops(-1);
					timeField.gameObject.SetActive (false);
				}
			} else {
				mButtonDaily.SetSprites(new Sprite[] { LobbyAssetController.ME.GetSprite("bonusicon") });
				mButtonDaily.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(144, 140);
				timeField.gameObject.SetActive (true);
				// After the request, the view waits for a later SetClock call, such as one from
				// the updateTimeBonus event, to leave the loading state.
				timeField.text = Dictio.ME.Upper ("loading");
				BonusController.ME.request ();
			}
		}

		/// <summary>
		/// Counts down once per scaled-time second; an input of zero or less skips the loop and at
		/// once shows the ready sprite and hides the time.
		/// </summary>
		private IEnumerator ClockCount(int secondsToGo) {
			while(secondsToGo>0) {
				// TimeSpan text is hh:mm:ss, with a day prefix from one day upward: 3725 gives
				// "01:02:05", and 90061 gives "1.01:01:01".
				timeField.text = TimeSpan.FromSeconds(secondsToGo).ToString();
				yield return new WaitForSeconds (1);
				secondsToGo--;
			}
			mButtonDaily.SetSprites(new Sprite[] { LobbyAssetController.ME.GetSprite("bonusicon2") });
			timeField.gameObject.SetActive (false);
		}

		/// <summary>
		/// The bonus argument is not used; SetClock reads BonusController again.
		/// </summary>
		private void NotifyTimeBonusUpdate (com.zalrotor.zenmeria.domain.bonus.Bonus bonus) {
            SetClock();
		}

        public override void OnDestroy() {         
			ZENMERIAMain.ME.updateTimeBonus -= NotifyTimeBonusUpdate;
			ZENMERIAMain.ME.checkExistNewLabel -= CheckLabelNew;

			// Kills the shake loop, which would otherwise keep tweening the daily button's
			// RectTransform.
			if(bounceClock!=null) bounceClock.Kill (false);
            base.OnDestroy();
        }

        #region Hooks

        /// <summary>
        /// The lobby plays no rounds, so each game hook below either does nothing or returns null.
        /// </summary>
        public override void instantiateRoundController() {}

        public override PowerUpComp getPowerUpComp()
        {
            return null;
        }

        public override com.zalrotor.zenmeria.components.gamesettings.Instructions getInstructions() {
            return null;
        }

        public override com.zalrotor.zenmeria.components.mascots.Mascot getMascot() {
            return null;
        }

        public override com.zalrotor.zenmeria.components.paytable.Paytable getPaytable() {
            return null;
        }

        public override void OnEnergyChange(bool preventReset = false) {

        }

        public override com.zalrotor.zenmeria.components.dauber.DauberPanel getDauberPanel() {
            return null;
        }

        public override void OnDauber() {
            
        }

        public override void OffDauber() {            
            
        }
        #endregion
    }
}
