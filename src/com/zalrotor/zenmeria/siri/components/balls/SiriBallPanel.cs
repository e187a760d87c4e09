/*
 * Drives the extra-ball panel in the ball area: the side backgrounds, the big extra-ball buy
 * button with its price or "free" label, the end button, a shine animation and a free-extra alert.
 * Awake must run first, because it finds every piece by name in the scene, adds the wrapper
 * components and sets their sprites. After that, round code switches the panel between
 * OnRegularBalls, which hides everything and arms the extra-ball sound, and OnExtraBalls or
 * EnableBuyExtra, which bring the button in with scale tweens. DisableBuyExtra hides it again, and
 * UpdateValue sets which label it shows.
 */
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.zenmeria.components;

using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.utils;
using DG.Tweening;

using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.main;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.airong.dp;

using com.zalrotor.domain.controllers;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.siri.components.balls {
    public class SiriBallPanel : ZENMERIAComponent {
        
		private ZalrotorImage ballStageLeft;
		private ZalrotorImage ballStageRight;


        private Image bgExtraBall;
		private ZalrotorImage coin;

        private ZalrotorText labelExtra;
        private ZalrotorText labelValue;
		private ZalrotorText labelFreeValue;

        private ZalrotorButton extraPrizeComp;
        private ZalrotorText alertFreeExtra;

		private ZalrotorMovieClip bigBallShine;

		#region AWAKE

		/// <summary>
		/// Armed by OnRegularBalls and cleared by OnExtraBalls, so the sound plays once each time
		/// extra balls follow regular balls; it starts false, so an OnExtraBalls call before any
		/// OnRegularBalls is silent.
		/// </summary>
		private bool playExtraSound;

		public void Awake() {

            // FIND OBJECT HERO
            var ballStage = GameObject.Find("BallStage");


            // Both sides get the same "bgextra" sprite below and are only enabled during extra
            // balls.
            ballStageLeft = TransformChildAddComponent<ZalrotorImage>(ballStage, "bgLeft");
            ballStageRight = TransformChildAddComponent<ZalrotorImage>(ballStage, "bgRight");



            // FIND OBJECT HERO
            var bigBallExtra = GameObject.Find("BallPanel/BigBallExtra");

			// The labels and the coin are looked up as children of BallPanel/BigBallExtra, so
			// renaming those objects in the scene breaks this lookup.
			labelExtra = TransformChildAddComponent<ZalrotorText>(bigBallExtra, "LabelExtra");
			labelValue = TransformChildAddComponent<ZalrotorText>(bigBallExtra, "LabelValue");
			labelFreeValue = TransformChildAddComponent<ZalrotorText>(bigBallExtra, "LabelFree");
			coin = TransformChildAddComponent<ZalrotorImage>(bigBallExtra, "Coin");

			// The shine starts inactive; ShineBallMatch turns it on for one run and switches it
			// off again when it completes.
			bigBallShine = GameObjectAddComponent<ZalrotorMovieClip>("Shine");
			bigBallShine.AddMovie(CommonAssetController.ME.GetSprites("extraballshine"), 12, true);
			bigBallShine.gameObject.SetActive(false);
			//////////////// FROM ZERO TO COIN

			coin.SetSprite(CommonAssetController.ME.GetSprite("iconchip"));
			// Forces the chip icon to 50x50 whatever the sprite's own size.
			coin.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);

			ballStageLeft.SetSprite (SiriAssetController.ME.GetSprite ("bgextra"));
			ballStageRight.SetSprite (SiriAssetController.ME.GetSprite ("bgextra"));

            //////////////// BUY EXTRA BALL
            extraPrizeComp = bigBallExtra.AddComponent<ZalrotorButton>();
			// The whole BigBallExtra object is the buy button; a click goes straight to the round
			// controller's BuyExtraBall.
			extraPrizeComp.AddClickEvent(() => SiriRoundController.ME.BuyExtraBall());
            // The Image already on BigBallExtra; OnExtraBalls and EnableBuyExtra toggle only its
            // enabled flag to show or hide the button background.
            bgExtraBall = bigBallExtra.GetComponent<Image>();
            bigBallExtra.AddComponent<ZalrotorImage>().SetSprite(SiriAssetController.ME.GetSprite("btextra"));

			//////////////// RESET IMAGE FAKE
			alertFreeExtra = GameObject.Find("BallPanel/AlertFreeExtra").gameObject.AddComponent<ZalrotorText>();
			// The alert text is set once here from the dictionary and stays hidden until
			// ShowAlertFreeExtra.
			alertFreeExtra.text = Dictio.ME.Upper("freeextra");
			HideAlertFreeExtra ();

		}

		

        #endregion


		#region LEVEL

		/// <summary>
		/// Resets the panel for regular play by hiding the buy button, labels, coin and end button,
		/// disabling both side backgrounds and arming the extra-ball sound for the next
		/// OnExtraBalls.
		/// </summary>
		public void OnRegularBalls() {


			BallsController.MEE.bigBallBorderDisable();

			//////////////// HIDE BONUS
			extraPrizeComp.gameObject.SetActive(false);
            labelExtra.gameObject.SetActive(false);
            SiriView.ME.buttonEnd.gameObject.SetActive(false);

			coin.gameObject.SetActive(false);
            labelValue.gameObject.SetActive(false);
			labelFreeValue.gameObject.SetActive(false);

			ballStageLeft.Disable ();
			ballStageRight.Disable ();

			playExtraSound = true;
			HideAlertFreeExtra ();
		}


		/// <summary>
		/// Shows the extra-ball state: side backgrounds on, sound once, and the buy button popped
		/// in with a delayed scale tween; the end button appears only when enableButtonEnd is true.
		/// </summary>
		public void OnExtraBalls(bool enableButtonEnd) {

			Utils.log (new object[]{ "OnExtraBalls: " + SiriRoundController.ME.OnShell() });
			SiriView.ME.bigBallBorder.gameObject.SetActive(false);

			ballStageLeft.Enable ();
			ballStageRight.Enable ();

			if (playExtraSound) {
				playExtraSound = false;
				ZalrotorSingleton<SoundController>.ME.PlayFx (CommonAssetController.ME.GetAsset<AudioClip>("extra_ball"));
			}

            //////////////// BIG EXTRA BALL
            labelExtra.gameObject.SetActive(true);
			coin.gameObject.SetActive(true);
			// The button starts at scale zero and grows to full size over 0.2 s after a 0.8 s
			// delay, so it appears about 1 s after this call.
			extraPrizeComp.transform.localScale = Statics.VECTOR3_ZERO;
			extraPrizeComp.transform.DOScale(Statics.VECTOR3_ONE, 0.2f).SetDelay(0.8f);
            extraPrizeComp.gameObject.SetActive(true);
			extraPrizeComp.Enable(true, 0.3f);

			if (enableButtonEnd)
            	EnableButtonEnd();
			
            ZalrotorSingleton<SiriMascotController>.ME.playAnima("KissRight");
            
			// The background shows only when the round is not on the shell and the game is not
			// over; if either is true the button has no background.
			bgExtraBall.enabled = !SiriRoundController.ME.OnShell () && !SiriGameEngine.ME.over;

			// On the shell the button sits at y 320, otherwise at y 279, the same two positions
			// EnableBuyExtra uses.
			extraPrizeComp.transform.GetComponent<RectTransform> ().anchoredPosition3D = SiriRoundController.ME.OnShell () ? new Vector3 (2, 320) : new Vector3 (2, 279);
		}
		#endregion

		#region Buy Button

		public void DisableBuyExtra(bool hideEndButton = false) {
			SiriView.ME.buttonEnd.Disable();
            SiriView.ME.buttonEnd.gameObject.SetActive (false);
			// Killing the button's tweens before hiding it stops a pending scale-in from
			// OnExtraBalls or EnableBuyExtra; DOTween's kill skips OnComplete, so the callback in
			// EnableBuyExtra cannot turn the button back on.
			extraPrizeComp.Disable();

			//kill animation of button
			extraPrizeComp.transform.DOKill();
			extraPrizeComp.gameObject.SetActive(false);

			if (hideEndButton)
                SiriView.ME.buttonEnd.gameObject.SetActive(false);
        }

		/// <summary>
		/// Re-shows the buy button after it was disabled; the background and end button are set
		/// only in the tween's completion callback, about 0.5 s after the call.
		/// </summary>
		public void EnableBuyExtra(bool enableButtonEnd, bool onPowerup=false) {
			Utils.print("EnableBuyExtra in Button - OnShell=" + SiriRoundController.ME.OnShell());

            // A power-up uses the shell position too, so onPowerup true gives y 320 even when the
            // round is not on the shell.
            if (onPowerup || SiriRoundController.ME.OnShell())
                extraPrizeComp.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3(2, 320);
            else
                extraPrizeComp.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3(2, 279);

            extraPrizeComp.transform.localScale = Statics.VECTOR3_ZERO;
            extraPrizeComp.transform.DOScale(Statics.VECTOR3_ONE, 0.2f).SetDelay(0.3f).OnComplete(delegate
            {
                extraPrizeComp.Enable(true, 0.8f);

				// Background rule traced: on the shell it is off; off the shell with onPowerup
				// true it is off; off the shell with onPowerup false it is on.
				if (SiriRoundController.ME.OnShell())
					bgExtraBall.enabled = false;
				else 
					bgExtraBall.enabled = !onPowerup;

                extraPrizeComp.gameObject.SetActive(true);

                if (enableButtonEnd)
                    EnableButtonEnd();
            });
        }

		/// <summary>
		/// Pops the shared end button in from scale zero to full size over 0.6 s with an elastic
		/// overshoot.
		/// </summary>
		private void EnableButtonEnd() {
			SiriView.ME.buttonEnd.gameObject.SetActive(true);
			SiriView.ME.buttonEnd.Enable(false, 0.8f);
			SiriView.ME.buttonEnd.transform.localScale = Statics.VECTOR3_ZERO;
            SiriView.ME.buttonEnd.transform.DOScale(Statics.VECTOR3_ONE, 0.6f).SetEase(Ease.OutElastic);
        }


		#endregion

		#region UPDATE

		/// <summary>
		/// Exactly one of the two labels is left visible. A non-zero value shows its absolute
		/// value, so -30 shows "30", and zero shows the dictionary's upper-case "free" instead.
		/// </summary>
		public void UpdateValue(int coins) {
			if (coins != 0) {
				//update value
				labelValue.text = Mathf.Abs(coins).ToString();
				labelValue.gameObject.SetActive(true);
				labelFreeValue.gameObject.SetActive(false);
			} else {
				labelFreeValue.text = Dictio.ME.Upper ("free");
				labelFreeValue.gameObject.SetActive(true);
				labelValue.gameObject.SetActive(false);
			}
		}

		#endregion


		/// <summary>
		/// Plays the shine animation once and hides it when done; calling it again restarts it from
		/// the visible state.
		/// </summary>
		public void ShineBallMatch() {
			bigBallShine.gameObject.SetActive(true);
			bigBallShine.loop = 0;	// 1 loop
			bigBallShine.OnCompleteAnimation(() => bigBallShine.gameObject.SetActive(false));
			bigBallShine.Play();
		}

		#region INSTRUCTIONS


		public void ShowExtraBallsInstructions() {
			//hide bonus instructions
			SiriView.ME.getInstructions().ShowExtraInstructions(false);
		}
		#endregion

        /// <summary>
        /// Called from Awake and OnRegularBalls, so the alert is hidden on start and at every
        /// return to regular balls.
        /// </summary>
        public void HideAlertFreeExtra() {
            alertFreeExtra.gameObject.SetActive(false);
        }
        public void ShowAlertFreeExtra() {
            alertFreeExtra.gameObject.SetActive(true);
        }

    }
}
