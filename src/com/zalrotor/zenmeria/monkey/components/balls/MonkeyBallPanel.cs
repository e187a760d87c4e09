/*
 * Drives the extra-ball part of the monkey game HUD. Awake finds fixed scene paths, attaches
 * Zalrotor components, sets sprites, and wires the extra-ball button to
 * MonkeyRoundController.BuyExtraBall. OnRegularBalls hides the extra UI, while OnExtraBalls shows
 * the side stages and pops the button in. EnableBuyExtra and DisableBuyExtra show or remove the
 * button between purchases. UpdateValue shows the price or "free". All methods use fields assigned
 * in Awake, so it must run first. The panel also shares MonkeyView.ME's big-ball border and end
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.zenmeria.monkey.controllers;
using DG.Tweening;
using com.zalrotor.airong.dp;
using com.zalrotor.zenmeria.monkey.granna;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.main.routines;
using com.zalrotor.zenmeria.monkey.components.remoteConfig;
using com.zalrotor.zenmeria.monkey.components.instructions;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.zenmeria.controllers;
using UIInstructionsComponent = com.zalrotor.zenmeria.components.gamesettings.Instructions;


namespace com.zalrotor.zenmeria.monkey.components.balls
{
	/// <summary>
	/// Monkey ball panel.
	/// </summary>
	public class MonkeyBallPanel : ZENMERIAComponent
	{
		
		/// <summary>
		/// The bg ball tray.
		/// </summary>
		private ZalrotorImage ballStageLeft;
		/// <summary>
		/// Left and right halves of the extra-ball backdrop; enabled only while extra balls are on
		/// offer.
		/// </summary>
		private ZalrotorImage ballStageRight;
		/// <summary>
		/// The Image already on the extra-ball button object; hidden when the button is offered
		/// during a power-up.
		/// </summary>
		private Image bgExtraBall;
		
		private ZalrotorImage coin;
		private ZalrotorText labelExtra;
		private ZalrotorText labelValue;
		private ZalrotorText labelFreeValue;
		private ZalrotorButton extraPrizeComp;
		private ZalrotorText alertFreeExtra;
		/// <summary>
		/// One-shot shine animation over the big ball; inactive except while ShineBallMatch plays
		/// it.
		/// </summary>
		private ZalrotorMovieClip bigBallShine;
		/// <summary>
		/// awake Load all ZalrotorImages
		/// </summary>
		public void Awake()
		{
			// Every path must exist in the loaded scene: GameObject.Find returns null otherwise,
			// and AddComponent then throws NullReferenceException.
			ballStageLeft = GameObject.Find("BallStage/bgLeft").AddComponent<ZalrotorImage>();
			ballStageRight = GameObject.Find("BallStage/bgRight").AddComponent<ZalrotorImage>();
			
			
			labelExtra = GameObject.Find("BallPanel/BigBallExtra/LabelExtra").gameObject.AddComponent<ZalrotorText>();
			labelValue = GameObject.Find("BallPanel/BigBallExtra/LabelValue").gameObject.AddComponent<ZalrotorText>();
			labelFreeValue = GameObject.Find("BallPanel/BigBallExtra/LabelFree").gameObject.AddComponent<ZalrotorText>();
			
			coin = GameObject.Find("BallPanel/BigBallExtra/Coin").AddComponent<ZalrotorImage>();
			
			bigBallShine = GameObject.Find("Shine").AddComponent<ZalrotorMovieClip>();
			bigBallShine.AddMovie(CommonAssetController.ME.GetSprites("extraballshine"),12,false);
			
			// Stays hidden until ShineBallMatch turns it on.
			bigBallShine.gameObject.SetActive(false);
			
			coin.SetSprite(CommonAssetController.ME.GetSprite("iconchip"), true);
			coin.GetComponent<RectTransform>().sizeDelta = new Vector2(50,50);
			
			
			ballStageLeft.SetSprite(MonkeyAssetController.ME.GetSprite("bgextra"), true);
			ballStageRight.SetSprite(MonkeyAssetController.ME.GetSprite("bgextra"), true);
			
			extraPrizeComp = GameObject.Find("BallPanel/BigBallExtra").AddComponent<ZalrotorButton>();
			// A press (down event) asks the round controller to buy; the panel itself checks no
			// price or balance.
			extraPrizeComp.AddDownEvent(delegate {
				MonkeyRoundController.ME.BuyExtraBall();
			});
			
			// This is the object's existing Image, looked up before the ZalrotorImage below is
			// added.
			bgExtraBall = extraPrizeComp.gameObject.GetComponent<Image>();
			
			extraPrizeComp.gameObject.AddComponent<ZalrotorImage>().SetSprite(MonkeyAssetController.ME.GetSprite("btextra"), true);
			
		}
		
		public void OnRegularBalls()
		{
			MonkeyView.ME.bigBallBorder.gameObject.SetActive(true);
			extraPrizeComp.gameObject.SetActive(false);
			labelExtra.gameObject.SetActive (false);
			MonkeyView.ME.buttonEnd.gameObject.SetActive (false);
			coin.gameObject.SetActive (false);
			
			labelValue.gameObject.SetActive(false);
			labelFreeValue.gameObject.SetActive(false);
			
			ballStageLeft.Disable();
			ballStageRight.Disable();
			// Arms the extra-ball sound so it plays once at the start of the next extra phase.
			playExtraSound = true;
		}
		/// <summary>
		/// Set true in each regular phase and cleared by the first OnExtraBalls after it, so
		/// repeated OnExtraBalls calls in one extra phase stay silent.
		/// </summary>
		bool playExtraSound;
		public void OnExtraBalls(bool enableButtonEnd)
		{
			MonkeyView.ME.bigBallBorder.gameObject.SetActive(false);
			
			ballStageLeft.Enable();
			ballStageRight.Enable();
			
			if(playExtraSound)
			{
				playExtraSound = false;
				ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("extra_ball"));
			}
			
			// The button pops in by scaling from zero to full over 0.2 s after a 0.8 s delay.
			extraPrizeComp.transform.localScale = Statics.VECTOR3_ZERO;
			extraPrizeComp.transform.DOScale(Statics.VECTOR3_ONE,0.2f).SetDelay(0.8f);
			
			extraPrizeComp.gameObject.SetActive(true);
			
			labelExtra.gameObject.SetActive (true);
			coin.gameObject.SetActive (true);
			
			extraPrizeComp.Enable(true,0.3f);
			
			if(enableButtonEnd) EnableButtonEnd();
			
			
		}
		
		/// <summary>
		/// Removes the buy button and the end button.
		/// </summary>
		public void DisableBuyExtra(bool hideEndButton = false)
		{
			MonkeyView.ME.buttonEnd.Disable();
			MonkeyView.ME.buttonEnd.gameObject.SetActive(false);
			
			extraPrizeComp.Disable();
			// Kills a pending pop-in from EnableBuyExtra. Its OnComplete callback would otherwise
			// re-enable and re-show the button after it was hidden here.
			extraPrizeComp.transform.DOKill();
			extraPrizeComp.gameObject.SetActive(false);
			
			if(hideEndButton) MonkeyView.ME.buttonEnd.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// With onPowerup the button background is hidden and the button sits higher (y 320 instead
		/// of 279).
		/// </summary>
		public void EnableBuyExtra(bool enableButtonEnd, bool onPowerup = false)
		{
			
			bgExtraBall.enabled = !onPowerup;
			extraPrizeComp.gameObject.SetActive(true);
			extraPrizeComp.transform.GetComponent<RectTransform>().anchoredPosition3D = onPowerup?new Vector3(2,320):new Vector3 (2,279);
			extraPrizeComp.transform.localScale = Statics.VECTOR3_ZERO;
			
			// The button becomes pressable, and the end button appears, only when the scale-in
			// finishes, 0.5 s after the call (0.3 s delay plus 0.2 s).
			extraPrizeComp.transform.DOScale(Statics.VECTOR3_ONE,0.2f).SetDelay(0.3f).OnComplete(delegate()
			                                                                                              {
				extraPrizeComp.Enable(true,0.8f);
				bgExtraBall.enabled = !onPowerup;
				extraPrizeComp.gameObject.SetActive(true);
				if(enableButtonEnd) EnableButtonEnd();
			});
			
		}
		
		/// <summary>
		/// Shows and enables the end button at once, then grows it from zero over 0.6 s with an
		/// InOutBack overshoot.
		/// </summary>
		private void EnableButtonEnd()
		{
			MonkeyView.ME.buttonEnd.gameObject.SetActive(true);
			
			MonkeyView.ME.buttonEnd.Enable(true,0f);
			MonkeyView.ME.buttonEnd.transform.localScale = Statics.VECTOR3_ZERO;
			MonkeyView.ME.buttonEnd.transform.DOScale(Statics.VECTOR3_ONE,0.6f).SetEase(Ease.InOutBack);
			
		}
		
		
		/// <summary>
		/// Updates the value.
		/// </summary>
		/// <param name="coins">Coins.</param>
		public void UpdateValue(int coins)
		{
			
			// A nonzero price shows its absolute value, so -150 shows "150". Zero shows the
			// localized uppercase "free" label instead.
			if(coins != 0)
			{
				labelValue.text = Mathf.Abs(coins).ToString ();
				labelValue.gameObject.SetActive (true);
				labelFreeValue.gameObject.SetActive(false);
			}else
			{
				labelFreeValue.text = Dictio.ME.Upper("free"); 
				labelFreeValue.gameObject.SetActive(true);
				labelValue.gameObject.SetActive (false);
			}
		}
		
		public void ShineBallMatch()
		{
			bigBallShine.gameObject.SetActive(true);
			// Plays once rather than looping; the completion callback then hides the shine again.
			bigBallShine.loop = 0;
			bigBallShine.OnCompleteAnimation(delegate{
				bigBallShine.gameObject.SetActive(false);
			});
			
			bigBallShine.Play();
		}
		
		public void ShowExtraBallsInstructions () {
			// Uses the shared instructions component from MonkeyView to show the extra-ball
			// instructions.
			UIInstructionsComponent uiInstructions = MonkeyView.ME.getInstructions();
			uiInstructions.ShowExtraInstructions(false);
		}
		
	}
	
}
