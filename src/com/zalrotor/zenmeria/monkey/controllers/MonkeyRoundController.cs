/*
 * Runs the monkey game's round on screen. StartRound starts the mascot and the game music. The
 * ContinueRound coroutine then draws balls from the engine and animates each one. CheckState
 * decides whether to offer a paid extra ball or to end the round. Powerups pause the draw loop
 * through onUsingPowerup, and UnpauseForPowerUp or OnUsePowerupComplete restart it. currentDraw
 * and onUsingPowerup are shared by the draw loop, CheckState and BuyExtraBall, so the order in
 * which they are set matters.
 */
using System.Collections;

using UnityEngine;

using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.engine.powerups;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.zenmeria.monkey.components.card;
using com.zalrotor.zenmeria.monkey.components.gamesettings;

namespace com.zalrotor.zenmeria.monkey.controllers {
	public class MonkeyRoundController : ZENMERIARoundController<MonkeyView, MonkeyGameEngine, MonkeyPowerUpController, MonkeyPowerUp, MonkeyDraw, MonkeyCardd, MonkeyCarddSlot, MonkeyGameSettingsPanel, MonkeyAssetController, MonkeyBallsController> {

		public static readonly float MUSIC_FADE_TIME = 0.8f;
		public static readonly float IDLE_MUSIC_VOLUME = 0.4f;
		public static readonly float GAME_MUSIC_VOLUME = 0.25f;
		public static readonly float GAME_HOT_MUSIC_VOLUME = 0.45f;

		/// <summary>
		/// Set in Awake after base.Awake, so it is null until an instance wakes, and a later
		/// instance replaces it.
		/// </summary>
		public static MonkeyRoundController ME;
		const int ROUND_COOLING_INTERVAL = 4;
		
		/// <summary>
		/// Read from MonkeyCardd.ME on every access rather than cached, so it follows whatever
		/// instance is registered at the time.
		/// </summary>
		protected override MonkeyCardd cardd => MonkeyCardd.ME;
		
		protected override MonkeyPowerUpController powerupController => MonkeyPowerUpController.ME;
		protected override MonkeyGameSettingsPanel gameSettingsPanel => view.gameSettings;
		protected override MonkeyAssetController assetController => MonkeyAssetController.ME;

		protected override int roundCoolingInterval => ROUND_COOLING_INTERVAL;
		protected override float musicFadeTime => MUSIC_FADE_TIME;
		protected override float idleMusicVolume => IDLE_MUSIC_VOLUME;
		protected override float gameMusicVolume => GAME_MUSIC_VOLUME;
		
		private MonkeyMascotController monkeyMascotController => ZalrotorSingleton<MonkeyMascotController>.ME;
		
		public override void Awake() {
			base.Awake();
			ME = this;
		}

		#region Powerups
		/// <summary>
		/// While the controller can still call a powerup, this returns and the round stays paused.
		/// Otherwise it clears the pause and unlocks the HUD. The coin powerup's panel is kept. If
		/// the card starts no post-powerup animation, drawing resumes after 0.5 s.
		/// </summary>
		protected override void OnUsePowerupComplete() {
			if(powerupController.canCallPowerUp) return;
			onUsingPowerup = false;
			hudServices.locked = false;
			if(!view.powerupComp.onCoinPowerup) view.powerupComp.Reset();
			if(!cardd.postPowerUpCheckAndCallAnima()) Invoke(nameof(InvokeContinueAfterPowerUp), 0.5f);
		}

		/// <summary>
		/// Invoke takes a method name, so this parameterless wrapper gives it a target.
		/// </summary>
		void InvokeContinueAfterPowerUp() => ContinueAfterPowerUp();

		public override void CheckPowerUp() {
			// Dice, snowball and katana handle their own flow, so no new powerup check runs while
			// one of them is in use.
			if(view.powerupComp.onUseDice || view.powerupComp.onUseSnowBall || view.powerupComp.onUseKatana) return;
			base.CheckPowerUp();
		}
		#endregion

		#region Round
        public override void StartRound() {
	        base.StartRound();
	        // base.StartRound can decline to start a round, and then the mascot and music are left
	        // as they are.
	        if(!roundStart) return;
	        monkeyMascotController.InGame = true;
	        soundController.FadeChangeMusic(assetController.GetAsset<AudioClip>("Trilha_Macaco_cool"), MUSIC_FADE_TIME, GAME_MUSIC_VOLUME, true, true);
        }
        

        /// <summary>
        /// The loop runs while the engine can draw and no powerup has paused it. Regular balls are
        /// drawn while ballsCount is below defaultBalls, and extra balls after that. A matched ball
        /// plays its voice and stops the coroutine with yield break. A miss waits 0.4 s for a
        /// regular ball or 0.8 s for an extra before the next draw.
        /// </summary>
        protected override IEnumerator ContinueRound() {
	        while (engine.canDraw && !onUsingPowerup) {
		        currentDraw = engine.draw();
		        // True only when this draw ends the round and also matched.
		        lastBallMatch = engine.over && currentDraw.matched;
		        UpdateAvailablePowerups();
		        cardd.OnDraw(currentDraw);
		        view.getLevelBar().UpdateBar(LevelController.ME.nextLevelFill);
		        ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("disparo_bola"), 1f, 0);
		        if (ballsController.ballsCount < engine.defaultBalls) {
			        ballsController.OnDrawBallPath(currentDraw);
			        ballsController.OnDrawRegularBallsPanel(currentDraw);
			        if (currentDraw.matched) {
				        soundController.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>(BallsVoiceoverController.PlayBallVoice(currentDraw.number)), 1f, 0);
				        // Leaving here skips the CheckState call after the loop, so whatever
				        // resumes play after the match must take the round on.
				        yield break;
			        }
			        yield return new WaitForSeconds(0.4f);
		        } else {
			        ballsController.OnDrawExtraBallPath(currentDraw);
			        // An extra ball earned by the coin powerup is shown with stake 0.
			        if(!engine.over) ballsController.UpdateValue(engine.hasCoinFreeExtra ? 0 : engine.newExtra.stake);
			        if (currentDraw.matched) {
				        ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>(BallsVoiceoverController.PlayBallVoice(currentDraw.number)), 1f, 0);
				        // Shine runs 0.5 s later, after the voice has started.
				        Invoke(nameof(Shine), 0.5f);
				        yield break;
			        }

			        if (!engine.over) engine.callExtra();
			        yield return new WaitForSeconds(0.8f);
		        }
	        }
	        // postAction is true, so a matched last ball does not stop the round from ending here.
	        if(engine.over) CheckState(true);
        }

        void UpdateAvailablePowerups() => cardd.CheckAvailablePowerUp();
        void Shine() => ballsController.ShineBallMatch();
        #endregion

        #region End Round
        /// <summary>
        /// The flag stops ContinueRound at its next loop check. It does not interrupt a wait that
        /// is already running.
        /// </summary>
        public void PauseRoundForPowerUp() {
	        onUsingPowerup = true;
        }

        public void UnpauseForPowerUp() {
	        onUsingPowerup = false;
	        ContinueAfterPowerUp();
        }

        /// <summary>
        /// When an extra can be bought, a powerup in use blocks the offer: the dice also disables
        /// the buy button, and the method returns. With no powerup in use, it shows the extra-ball
        /// instructions and the stake. When the engine is over, the guard reads as (matched
        /// &amp;&amp; !postAction) || onUsingPowerup. For example, matched with postAction false
        /// returns, while postAction true with no powerup calls EndRound.
        /// </summary>
        public override void CheckState(bool postAction = false){
	        Utils.log("CheckState : " + postAction + " engine.canCallExtra " + engine.canCallExtra + " engine.over " + engine.over + " draw.matched " + currentDraw.matched + " postAction " + postAction + " onUsingPowerup " + onUsingPowerup);
	        if(engine.canCallExtra) {
		        Utils.log("view.powerupComp.currentType=" + view.powerupComp.currentType);
		        if(onUsingPowerup) {
			        if(view.powerupComp.currentType == typeof(DicePowerUp)) DisableBuyExtra(false);
			        return;
		        }
		        onExtra = true;
		        EnableBuyExtra();
		        view.getInstructions().ShowExtraInstructions(true);
		        ballsController.UpdateValue(engine.hasCoinFreeExtra ? 0 : engine.newExtra.stake);
		        ballsController.OnExtraBalls(true);
	        }
	        if(engine.over) {
		        DisableBuyExtra(false);
		        if(currentDraw.matched && !postAction || onUsingPowerup) return;
		        EndRound();
	        }
        }

        public override void OnIntervalGame(bool silent) {
	        // Ignored while a round exists, so the idle screen and music never replace a running
	        // game.
	        if(engine.round != null) return;
	        view.bigBallTransitionState = false;
	        base.OnIntervalGame(silent);
	        view.gameSettings.gameObject.SetActive(true);
	        if(!silent) soundController.FadeChangeMusic(assetController.GetAsset<AudioClip>("Trilha_Macaco-opt2_v3"), MUSIC_FADE_TIME, IDLE_MUSIC_VOLUME, true, true);
        }
        public override void EndRound() {
	        // Does nothing without a round. The energy slot is cleaned only when the energy
	        // powerup is showing. The play buttons come back 1 s after the base teardown starts.
	        if(engine.round == null) return;
	        if(view.powerupComp.onEnergyPowerup) {
		        view.powerupComp.HideEnergy();
		        view.cardd.ShowCenterMarked();
		        view.cardd.ResetEnergySlot();
	        }
	        monkeyMascotController.InGame = false;
	        cardd.HideBorder();
	        view.balloonContainer.KillAllBalloons();
	        view.powerupComp.Reset();
	        view.powerupComp.OnCompleteDaruma();
	        Invoke(nameof(InvokeEnableButtons), 1f);
	        base.EndRound();
        }
        
        void InvokeEnableButtons() => view.playButtonController.EnableButtons();

        /// <summary>
        /// Refuses while no extra can be called or a powerup is in use. It spends one powerup coin
        /// if any are held and shows the big ball. It then has the engine take payment and call the
        /// extra, hides the buy button if no more extras remain, and restarts the draw coroutine.
        /// </summary>
        public override void BuyExtraBall() {
	        Utils.print("BUY EXTRA " + engine.canCallExtra + " " + onUsingPowerup);
            if (!engine.canCallExtra || onUsingPowerup) return;
            if(view.powerupComp.countCoins > 0) view.powerupComp.RemoveCoin();
            if (!ballsController.BigBallActiveAndEnabled) ballsController.EnableBigBall();
            cardd.HideBorder();
            view.getInstructions().HideExtraInstructions();
            engine.removeCoinAndCallExtra();
            hudServices.updateStats();
            if(!engine.canCallExtra) ballsController.DisableBuyExtra(false);
            StartCoroutine(ContinueRound());
        }
        #endregion

        /// <summary>
        /// While the dice powerup is in use, the extra offer is withheld. With no extra available,
        /// the view goes back to regular balls.
        /// </summary>
        public void ShowPrizeExtra() {
	        if(engine.canCallExtra) {
		        if(onUsingPowerup && view.powerupComp.currentType == typeof(DicePowerUp)) {
			        DisableBuyExtra(false);
		        } else {
			        ballsController.EnableBuyExtra(true, false);
			        cardd.OnBorderExtra();
		        }
	        } else {
		        ballsController.DisableBigBall();
		        ballsController.OnRegularBalls();
		        ballsController.TurnOnBallsJumping();
	        }
        }

        public override void ResetMachine() {
            ballsController.DisableBigBall();
            view.gameSettings.gameObject.SetActive(true);
            base.ResetMachine();
        }
	}
}
