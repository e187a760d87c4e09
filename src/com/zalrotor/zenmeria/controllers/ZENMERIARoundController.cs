/*
 * Generic base for a round flow that ties a card, a balls controller, a power-up controller, the
 * game engine and the view together. StartRound resets, asks the engine for a new round, and draws
 * balls through the subclass's ContinueRound coroutine. NextBall, OnPostAnimaAction and
 * ContinueAfterPowerUp then choose between another draw, a power-up and CheckState. EndRound
 * finishes the engine round and schedules the interval state after roundCoolingInterval seconds,
 * which turns HUD notifications back on. The type arguments fix the concrete classes, and the
 * convenience properties cast the shared singletons to them.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.gamesettings;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.stats;
using UnityEngine;
using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.products;
using UnityEngine.Assertions;

namespace com.zalrotor.zenmeria.controllers {
    public abstract class ZENMERIARoundController<V, E, Pc, P, D, C, Cs, Gs, Ac, Bc> : RoundController
        where V : View
        where E : GameEngine
        where Pc : PowerUpController<E, V, D, P>
        where P : PowerUp<E, V, D>
        where D : Payout
		where C : Cardd<Cs>
        where Cs : CarddSlot
		where Gs : GameSettingsPanel<V, Ac>
        where Ac : AssetController
        where Bc : BallsController {

		#region DOMAIN STATES

		/// <summary>
		/// Round flags, all cleared together by Reset.
		/// </summary>
		public bool onExtra = false;
		public bool lastBallMatch = false;
        public bool onUsingPowerup = false;

		// Local control attributes
		protected Draw currentDraw;
		public Draw safeCurrentDraw;
        protected bool roundStart = false;

        /// <summary>
        /// Only the first stake change plays the Hello animation; later changes play Cheer2.
        /// </summary>
        private bool firstStakeChange = true;

		#endregion

		#region CONVENIENCE

        /// <summary>
        /// Hard casts of the shared singletons. A singleton of another type throws
        /// InvalidCastException.
        /// </summary>
        protected V view { get { return (V) View.MEE; } }

        protected E engine { get { return (E) GameEngine.MEE; } }

		protected abstract Pc powerupController { get; }

		protected abstract Gs gameSettingsPanel { get; }

		protected abstract Ac assetController { get; }

        protected abstract C cardd { get; }

        protected Bc ballsController { get { return (Bc) BallsController.MEE; } }
        
        protected MyHudServices hudServices => ZENMERIAHudServices.ME;

        protected SoundController soundController { get { return ZalrotorSingleton<SoundController>.ME; } }

        protected LevelController levelController { get { return LevelController.ME; } }

		#endregion

		#region Lifecycle

        public void OnInitialize() {
            // Builds a 5 by 5 card with power-up spots and sets the stake without walking it. It
            // then enters the interval state silently and wires power-up completion to the
            // subclass handler.
            cardd.Initiate(5, 5);
            cardd.InsertPowerUpSpots();
            view.getLevelBar().UpdateBar(levelController.nextLevelFill);
			
			ChangeStake(false);
            view.getInstructions().HideExtraInstructions();

			UpdatePlayButton();
            
            OnIntervalGame(true);
			
            view.getPowerUpComp().OnPowerUpComplete = OnUsePowerupComplete;
        }

        protected abstract void OnUsePowerupComplete();

        public abstract void CheckState(bool postAction = false);

        protected void ContinueAfterPowerUp() {
            // An over engine or a card showing a prize goes to the final state check; otherwise
            // the next ball is drawn.
            if (engine.over || cardd.onPrize) 
                CheckState(true);
            else 
                NextBall();
        }

        public override void StartRound() {
	        // Reset runs before the engine is asked, so a refused round leaves the machine reset
	        // while the settings panel stays visible.
	        cardd.RemovePatternsAnima();
	        
			Reset();
			roundStart = false;
			roundStart = engine.callNewRound();
            
            if (!roundStart)
                return;
            
            gameSettingsPanel.gameObject.SetActive(false);
            ballsController.InitiateBallsRound();
			view.getPaytable().ClearRound();
	        // Popups are held for the whole round and replayed when OnIntervalGame or ResetMachine
	        // turns notifications back on.
	        hudServices.IsNotifiable = false;
	        hudServices.updateStats();
            hudServices.hideEnergyInstructions();
            NextBall();
			view.playButtonController?.DisableButtons();
        }

        private void ShowEnergyInstruction() {
	        // Shown only when power-ups are available, the player has powers, power-ups are off
	        // but switchable, and the level is 2 or lower.
	        if (powerupController.availableCount() > 0 && ZENMERIAMainStats.ME.powers > 0 && !powerupController.enabled && powerupController.canSwitchEnableState()
	            && levelController.level <= 2)
	        {
		        hudServices.showEnergyInstructions();
	        }
        }

		public void ChangeStake(bool walkStake = true) {
            Reset();

            if (walkStake)
                engine.newRound.walkStake();

            if (firstStakeChange)
            {
                view.getMascot().PlayAnima("Hello");
                firstStakeChange = false;
            }
            else
            {
                view.getMascot().PlayAnima("Cheer2");
            }
        }

		public void Reset() {
            // Cancels a pending AutoCollector call so an earlier cooldown cannot fire into a new
            // round.
            CancelInvoke(nameof(InvokeIntervalGame));
            onUsingPowerup = onExtra = lastBallMatch = false;
            ballsController.ResetBalls();
            cardd.Reset();
			
			view.getInstructions().HideExtraInstructions();
        }

		public void UpdatePlayButton() {
			view.playButtonController.SetBtPlayValue(engine.newRound.stake, engine.newRound.powers);
        }

        protected void AutoCollector() {
            // MonoBehaviour.Invoke takes seconds, so roundCoolingInterval is a delay in seconds.
            Invoke(nameof(InvokeIntervalGame), roundCoolingInterval);
        }
        
        private void InvokeIntervalGame() {
            OnIntervalGame(false);
        }

        public virtual void OnIntervalGame(bool silent) {
            ballsController.IntervalBalls();
        	// Re-enabling notifications replays any popups queued during the round.
        	hudServices.IsNotifiable = true;
			ballsController.ResetRegularBallPanel();
        }
        
        public void DisableBuyExtra(bool hideEndButton = false) {
            cardd.DisableBuyExtra();
            ballsController.DisableBuyExtra(hideEndButton);
        }

		public virtual void EndRound() {
			// Order matters: hide End, schedule the interval, clear the transient payout, restore
			// spots, let the engine finish, then refresh the play button from the engine's next
			// round values.
			DisableBuyExtra(true); // Hide "End" button
			
			AutoCollector();

            view.getInstructions().HideExtraInstructions();
			hudServices.clearTransientPayout();
            cardd.InsertPowerUpSpots();
            engine.finishRound();
            UpdatePlayButton();
            
            view.OnEnergyChange(true);
			
            cardd.onPrize = false;
        }

		public virtual void ResetMachine() {
			Reset();
            ballsController.OnRegularBalls();
            ballsController.ResetBallPath();
			hudServices.IsNotifiable = true;
		}

		public virtual void CheckPowerUp() {
            // Locks the HUD and marks the power-up in use before the view runs it. BuyExtraBall
            // ignores calls while onUsingPowerup is set.
            if (powerupController.canCallPowerUp)
            {
	            hudServices.locked = true;
                onUsingPowerup = true;
                view.getPowerUpComp().SetPowerUp(powerupController.powerup.GetType());
            }
		}

        public void OnDispatchExtra() {
			// Waits until every extra ball has been dispatched and no power-up is pending before
			// the final check.
			if (ballsController.extraBallsCount < engine.extraBalls || powerupController.canCallPowerUp)
				return;
            
			CheckState(true);
			DisableBuyExtra();
        }

        public void OnRegularBallsFinish() {
            // Checks state only once all default balls are out and the current draw did not match.
            if (ballsController.ballsCount < engine.defaultBalls) 
                return;
            if(!currentDraw.matched)
            CheckState();
        }

        public void NextBall() {
            if (engine.canDraw)
                StartCoroutine(ContinueRound());
            else
                CheckState(true);
        }

        public void OnPostAnimaAction() {
            // A pending power-up takes priority, then a matched last ball goes to CheckState,
            // otherwise the next ball is drawn. The card's prize flag is cleared afterwards.
            if (powerupController.canCallPowerUp)
				CheckPowerUp();
			else if(lastBallMatch)
                CheckState(true);
            else
                NextBall();
            
            cardd.onPrize = false;
        }

        public virtual void BuyExtraBall() {
            // Ignored when the engine refuses an extra or a power-up is in use. The engine call
            // comes before updateStats so the HUD reads stats after the extra, and the buy button
            // is disabled once no further extra is allowed.
            var canCall = engine.canCallExtra;

            // Check Early Return
            if (!canCall || onUsingPowerup)
                return;

            // Performs EnableBigBall only if it was not performed yet.
            if (!ballsController.BigBallActiveAndEnabled) {
                ballsController.EnableBigBall();
            }

            // Continue
            cardd.HideBorder();

            view.getInstructions().HideExtraInstructions();

            engine.callExtra();

            hudServices.updateStats();

            if (!engine.canCallExtra) ballsController.DisableBuyExtra();

			StartCoroutine(ContinueRound());
        }
        
        public virtual void EnableBuyExtra() {
            cardd.EnableBuyExtra();
            ballsController.EnableBuyExtra(true, false);
        }

        public virtual void CallPowerUp() {
            view.getPowerUpComp().DispatchPowerUp();
        }

        public void RerunCards() {
            // Rerun and change follow the same path: reset, let the engine regenerate the card
            // data, then rebuild the 5 by 5 card with its spots.
            Reset();
            engine.rerunCard();
            
            cardd.Initiate(5, 5);
            cardd.InsertPowerUpSpots();
        }

        public override void ChangeCards() {
            Reset();
            engine.shuffleCard();

            cardd.Initiate(5, 5);
            cardd.InsertPowerUpSpots();
        }
        
        public override void ChangeDauber(int dauberIndex, int textColor, int textMarkedColor) {
            Reset();
            cardd.ChangeDauber(dauberIndex, textColor, textMarkedColor);

        }

        public void ReleaseHoldingExtra() {
            ballsController.ReleaseHoldingExtraBallPath(currentDraw);
        }

        protected abstract IEnumerator ContinueRound();

		#endregion
}

}
