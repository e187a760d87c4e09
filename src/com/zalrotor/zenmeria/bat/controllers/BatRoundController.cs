/*
 * Runs a bat game round on top of the shared round controller: start, ball draws, power-up pauses,
 * extra ball offers and the end. ContinueRound draws while the engine allows and no power-up is in
 * use, and a matched ball ends the coroutine early. onUsingPowerup is the shared pause flag:
 * BatPowerUpComp.DispatchPowerUp and PauseRoundForPowerUp set it, and OnUsePowerupComplete and
 * UnpauseForPowerUp clear it, then either let the card play a post power-up animation or continue
 * the round. CheckState chooses between offering extras and ending the round.
 */
namespace com.zalrotor.zenmeria.bat.controllers {
	using com.zalrotor.airong.utils;
	using com.zalrotor.zenmeria.bat.components.mascot;
    using com.zalrotor.zenmeria.bat.components.card;
	using com.zalrotor.zenmeria.bat.components.dialog.buyCards;
	using com.zalrotor.zenmeria.bat.components.gamesettings;
	using com.zalrotor.zenmeria.bat.engine;
	using com.zalrotor.zenmeria.bat.engine.powerups;
	using com.zalrotor.zenmeria.bat.layout;
	using com.zalrotor.zenmeria.bat.main;
	using com.zalrotor.zenmeria.components.bingoCard;
	using com.zalrotor.zenmeria.controllers;
	using com.zalrotor.zenmeria.domain.level;
	using com.zalrotor.domain.controllers;
	using System.Collections;
	using UnityEngine;

	public class BatRoundController : ZENMERIARoundController<BatView, BatGameEngine, BatPowerUpController, BatPowerUp, BatDraw, BatCardd, BatCarddSlot, BatGameSettingsPanel, BatAssetController, BatBallsController> {
	    
		/// <summary>
		/// Assigned in Awake after base.Awake, so the instance whose Awake runs last is the one
		/// kept.
		/// </summary>
		public static BatRoundController ME;

		public const int    ROUND_COOLING_INTERVAL  = 4; // em segundos
		public const float  MUSIC_FADE_TIME         = 0.8f;
        public const float  IDLE_MUSIC_VOLUME       = 0.7f;
        public const float  GAME_MUSIC_VOLUME       = 0.3f;
        public const float  GAME_HOT_MUSIC_VOLUME   = 0.45f;
		protected override	BatCardd			 		cardd			       => BatCardd.ME;
		protected override	BatPowerUpController		powerupController     => BatPowerUpController.ME;
		protected override	BatGameSettingsPanel 		gameSettingsPanel     => view.gameSettings;
		protected override  BatAssetController			assetController       => BatAssetController.ME;
		protected override	int							roundCoolingInterval  => ROUND_COOLING_INTERVAL;
		protected override	float						musicFadeTime         => MUSIC_FADE_TIME;
        protected override	float						idleMusicVolume       => IDLE_MUSIC_VOLUME;
        protected override	float						gameMusicVolume       => GAME_MUSIC_VOLUME;
		private				BatMascotController			batMascotController	  => BatMascotController.ME;
		
        
		public override void Awake() {
		    base.Awake();
			ME                  = this;
		}
		
            
		/// <summary>
		/// Returns while another power-up call is still allowed. Otherwise it unpauses and unlocks
		/// the HUD, and continues the round after 0.5 seconds only when the card starts no post
		/// power-up animation.
		/// </summary>
		protected override void OnUsePowerupComplete() {
		    if(BatPowerUpController.ME.canCallPowerUp) return;
		    
			onUsingPowerup = false;
		    
			ZENMERIAHudServices.ME.locked = false;
			    
			if( !cardd.postPowerUpCheckAndCallAnima()   )
				Invoke("InvokeContinueAfterPowerUp", 0.5f);
			    
		}
		
        
		void InvokeContinueAfterPowerUp()        => ContinueAfterPowerUp();
        
            
        public override void StartRound() {
			base.StartRound();
            // The base call leaves roundStart false when the round did not start, and then neither
            // the mascot nor the music change.
            if (!roundStart) return;
            
			batMascotController.InGame = true;
			soundController.FadeChangeMusic(assetController.GetAsset<AudioClip>("TrilhaBatGame"), MUSIC_FADE_TIME, GAME_MUSIC_VOLUME, true, true, false);
        }
		
		
       	protected override IEnumerator ContinueRound () {
            
			// Setting onUsingPowerup during a draw stops the loop before the next draw.
			while(engine.canDraw && !onUsingPowerup) {
					
				currentDraw    = engine.draw();
			    // True only for a matching ball drawn once the engine is already over.
			    lastBallMatch  = engine.over && currentDraw.matched;
				cardd.OnDraw(currentDraw);
					
                view.getLevelBar().UpdateBar( LevelController.ME.nextLevelFill );
				    
				soundController.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("disparo_bola"));
				    
				// Fewer balls than the engine's default count means the regular phase; for
				// example, with 30 default balls a count of 29 takes this branch and 30 takes the
				// extra branch.
				if (ballsController.ballsCount < engine.defaultBalls) {
					    
					ballsController.OnDrawBallPath(currentDraw);
					ballsController.OnDrawRegularBallsPanel(currentDraw);
					    
					if (currentDraw.matched) {
						    
						soundController.PlayFx(
						    CommonAssetController.ME.GetAsset<AudioClip>(
						                          BallsVoiceoverController.PlayBallVoice(currentDraw.number)
					                          )
					                          );
						// A match ends the coroutine here, so the CheckState at the bottom is not
						// reached.
						yield break;
					} else {
						yield return new WaitForSeconds(0.4f);
					}
					    
				} else {
					    
					ballsController.OnDrawExtraBallPath(currentDraw);
					
					if ( currentDraw.matched ) {
						    
						soundController.PlayFx(
					                          CommonAssetController.ME.GetAsset<AudioClip>(
							                      BallsVoiceoverController.PlayBallVoice(currentDraw.number)
						                      )
					                          );
						
						Invoke("Shine", 0.5f);
						yield break;
					} else {
						 	
						// A missed extra ball calls the next extra unless the engine is over; the
						// 0.8 second fade time doubles as the wait.
						if ( !engine.over )
							  engine.callExtra();
						    
						yield return new WaitForSeconds(MUSIC_FADE_TIME);
					}
					    
				}
					
			}
				
			// Runs only after the loop ends with no match; postAction true lets CheckState end the
			// round.
			if ( engine.over ) CheckState(true);
		}
		
        
		void Shine() { ballsController.ShineBallMatch(); }
		
		
		public override void CheckPowerUp() {
		    
			// While a slot ball power-up is active, no new power-up check is made.
			if(view.powerUpComp.powerUpSlotBall.activePowerUp)
			    return;
		    
			base.CheckPowerUp();
		}
		
		
		public void PauseRoundForPowerUp() {
			onUsingPowerup = true;
        }
		
		
		public void UnpauseForPowerUp() {
		    
			onUsingPowerup = false;
			    
			if(  !cardd.postPowerUpCheckAndCallAnima()  )
				ContinueAfterPowerUp();
			    
		}
		
		
		public override void CheckState(bool postAction = false) {
		    
			Utils.log("CheckState : " + postAction + " engine.canCallExtra " + engine.canCallExtra + " engine.over " + engine.over + " currentDraw.matched " + currentDraw.matched + " postAction " + postAction + " onUsingPowerup " + onUsingPowerup );
			    
				
			// With extras available, a mushroom power-up in use disables extra buying, another
			// power-up does nothing, and with no power-up the round enters extra mode.
			if (engine.canCallExtra) {
					
				if(onUsingPowerup) {
						
					if(view.powerUpComp.currentType == typeof(MushroomPowerUp))
						 DisableBuyExtra(false);
					
				} else {
					
					onExtra = true;
					
					EnableBuyExtra();
					
					view.getInstructions().ShowExtraInstructions( true );
						
						
					ballsController.UpdateValue(engine.newExtra.stake);
					ballsController.OnExtraBalls(true);
						
				}
					    
			} else if(engine.over) {
						
				DisableBuyExtra(false);
						
				// The round ends only when no power-up is in use and the last ball missed or
				// postAction is set; for example, over with a matched ball and postAction false
				// leaves it running.
				if( (!currentDraw.matched || postAction) && !onUsingPowerup )
					        EndRound();
				    
			}
				
		}
		
		
		public override void OnIntervalGame( bool silent ) {
			// Does nothing while a round still exists.
			if (engine.round != null) return;
			view.bigBallTransitionState = false;
            
			base.OnIntervalGame(silent);
			view.gameSettings.gameObject.SetActive(true);
            
			if(!silent)
				soundController.FadeChangeMusic(assetController.GetAsset<AudioClip>("TrilhaBatIdle"), MUSIC_FADE_TIME, IDLE_MUSIC_VOLUME, true, true, false);
		}
		
		
		public void EndRound () {
			// Returns when no round exists. Power-up visuals and balloons are cleared before
			// base.EndRound, and the play buttons come back 1 second later.
			if (engine.round == null) return;
			
			batMascotController.InGame = false;

            cardd.HideBorder();
            view.balloonContainer.KillAllBalloons();
	    	view.powerUpComp.Reset();
			Invoke("InvokeEnableButtons", 1f);
            
			base.EndRound();
        }
		
		void InvokeEnableButtons()	=> view.playButtonController.EnableButtons();
            	
		
		public void ShowPrizeExtra () {
			Utils.log("ShowPrizeExtra=" + engine.canCallExtra);
			
			// While a mushroom power-up runs, extra buying is disabled; otherwise it is enabled
			// with the extra border. With no extras left, the regular balls come back.
			if(engine.canCallExtra) {
			    
				if(onUsingPowerup && view.powerUpComp.currentType == typeof(MushroomPowerUp)) {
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
		
		
		public override void ResetMachine () {
			ballsController.DisableBigBall();
			view.gameSettings.gameObject.SetActive(true);
			base.ResetMachine();
		}
		
	}
}
