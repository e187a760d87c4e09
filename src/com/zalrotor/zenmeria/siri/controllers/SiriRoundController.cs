/*
 * Runs a Siri bingo round on top of the shared round controller. Engine draws are fed to the card,
 * level bar, sounds and ball views, and the round moves between regular balls, paid extra balls
 * and power-ups. ContinueRound is the draw loop: it stops on a match or while a power-up is in
 * use, and once the engine is over it hands off to CheckState, which opens extra buying or ends
 * the round. With a shell set, buying an extra sets shellAutoBuy, which keeps CheckState from
 * re-enabling the buy button until EndRound clears it.
 */
using System.Collections;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.engine.powerups;
using com.zalrotor.zenmeria.siri.main;
using UnityEngine;
using com.zalrotor.zenmeria.siri.components.card;
using com.zalrotor.zenmeria.siri.components.gamesettings;
using com.zalrotor.zenmeria.siri.domain;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.siri.controllers {
    public class SiriRoundController : ZENMERIARoundController<SiriView, SiriGameEngine, SiriPowerUpController,
        SiriPowerUp, SiriDraw, SiriCardd, SiriCarddSlot, SiriGameSettingsPanel,
        SiriAssetController, SiriBallsController> {
        /// <summary>
        /// Assigned in Awake and null until this component has woken.
        /// </summary>
        public static SiriRoundController ME;
        public static readonly float MUSIC_FADE_TIME = 0.8f;
        public static readonly float IDLE_MUSIC_VOLUME = 0.7f;
        public static readonly float GAME_MUSIC_VOLUME = 0.35F;
        public static readonly float GAME_HOT_MUSIC_VOLUME = 0.45F;
        private const int ROUND_COOLING_INTERVAL = 4;

        /// <summary>
        /// Set true by an extra bought while a shell is active, and cleared in EndRound.
        /// </summary>
        public bool shellAutoBuy = false;

        protected override SiriCardd cardd {
            get { return SiriCardd.ME; }
        }

        protected override SiriPowerUpController powerupController {
            get { return SiriPowerUpController.ME; }
        }

        protected override SiriGameSettingsPanel gameSettingsPanel {
            get { return view.gameSettings; }
        }

        protected override SiriAssetController assetController {
            get { return SiriAssetController.ME; }
        }

        private SiriMascotController siriMascotController {
            get { return SiriMascotController.ME; }
        }

        protected override int roundCoolingInterval {
            get { return ROUND_COOLING_INTERVAL; }
        }

        protected override float musicFadeTime {
            get { return MUSIC_FADE_TIME; }
        }

        protected override float idleMusicVolume {
            get { return IDLE_MUSIC_VOLUME; }
        }

        protected override float gameMusicVolume {
            get { return GAME_MUSIC_VOLUME; }
        }

        public override void Awake () {
            base.Awake();
            ME = this;
        }

        protected override void OnUsePowerupComplete () {
            // Cleared first so the draw loop can run again once it is resumed.
            onUsingPowerup = false;

            // If a power-up can still be called, this returns with the HUD still locked and the
            // draw loop not resumed.
            if (powerupController.canCallPowerUp) {
                return;
            }

            hudServices.locked = false;

            // The panel resets unless the shell is the current power-up, or an extra can be called
            // while a shell is set. For example, a leaf used in regular play gives canCallExtra
            // false, so the panel resets.
            if (powerupController.currentType != typeof(ShellPowerUp) && (!engine.canCallExtra || !OnShell()))
                view.powerUpComp.Reset();
            else
                view.powerUpComp.StandBy();

            // When the card check returns true, the draw loop is not resumed from here.
            if (cardd.postPowerUpCheckAndCallAnima()) {
                return;
            }

            // Resumes half a second later, called by name through the private wrapper.
            Invoke("InvokeContinueAfterPowerUp", 0.5f);
        }

        public override void CheckPowerUp () {
            // Power-up checks are skipped while the cloud power-up is in use.
            if (view.powerUpComp.onUseCloud) {
                return;
            }

            base.CheckPowerUp();
        }

        private void InvokeContinueAfterPowerUp () {
            ContinueAfterPowerUp();
        }

        public void OnPatternShellComplete () {
            view.powerUpComp.StandBy();
            EnableBuyExtra();
        }

        public bool OnShell () {
            return engine.shellPower.setd;
        }

        public override void StartRound () {
            base.StartRound();
            // base.StartRound may decline to start, and then the mascot and music are left as they
            // were.
            if (!roundStart) return;

            siriMascotController.InGame = true;

            soundController.FadeChangeMusic(
                assetController.GetAsset<AudioClip>("trilha_siri_game"),
                MUSIC_FADE_TIME,
                GAME_MUSIC_VOLUME);
        }

        protected override IEnumerator ContinueRound () {
            // Stops as soon as a power-up is in use; OnUsePowerupComplete clears the flag and
            // resumes the loop.
            while (engine.canDraw && !onUsingPowerup) {
                currentDraw = engine.draw();
                // True only when the draw that made the engine over also matched.
                lastBallMatch = engine.over && currentDraw.matched;

                cardd.OnDraw(currentDraw);
                view.getLevelBar().UpdateBar(levelController.nextLevelFill);
                soundController.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("disparo_bola"), 1);

                // While the regular panel shows fewer than engine.defaultBalls balls, a draw is
                // handled as regular; otherwise it is an extra.
                if (ballsController.ballsCount < engine.defaultBalls) {
                    ballsController.OnDrawBallPath(currentDraw);
                    ballsController.OnDrawRegularBallsPanel(currentDraw);

                    if (currentDraw.matched) {
                        soundController.PlayFx(
                            CommonAssetController.ME.GetAsset<AudioClip>(BallsVoiceoverController.PlayBallVoice(currentDraw.number)), 1);
                        // A match ends the coroutine without reaching the CheckState call at the
                        // end.
                        yield break;
                    }

                    // Regular balls come every 0.4 s, and extras below every 0.8 s.
                    yield return new WaitForSeconds(0.4F);
                }
                else {
                    ballsController.OnDrawExtraBallPath(currentDraw);

                    if (!engine.over) {
                        // Shows the shell's additional payout when a shell is set; when
                        // shellPower.get is null, it falls back to the next extra's stake.
                        ballsController.UpdateValue(
                            engine.shellPower.get?.additionalPayout ?? engine.newExtra.stake);
                    }
                    if (currentDraw.matched) {
                        soundController.PlayFx(
                            CommonAssetController.ME.GetAsset<AudioClip>(BallsVoiceoverController.PlayBallVoice(currentDraw.number)), 1);
                        // The match highlight is delayed 0.5 s by name, and the loop then exits
                        // just as a regular match does.
                        Invoke("Shine", 0.5F);

                        yield break;
                    }

                    // Unless the engine is over, another extra is called and the loop continues
                    // after 0.8 s.
                    if (!engine.over)
                        engine.callExtra();

                    yield return new WaitForSeconds(0.8F);
                }
            }

            // postAction true lets CheckState end the round even when the last draw matched.
            if (engine.over)
                CheckState(true);
        }

        private void Shine () {
            ballsController.ShineBallMatch();
        }

        public override void CheckState (bool postAction = false) {
            Utils.log(
                "CheckState : " + postAction +
                " engine.canCallExtra " + engine.canCallExtra +
                " engine.over " + engine.over +
                " currentDraw.matched " + currentDraw.matched +
                " postAction " + postAction +
                " onUsingPowerup " + onUsingPowerup);

            // When extras are available and a power-up is in use, only a claw disables buying;
            // with no power-up in use, extra mode opens.
            if (engine.canCallExtra) {
                if (onUsingPowerup) {
                    if (view.powerUpComp.currentType == typeof(ClawPowerUp)) {
                        DisableBuyExtra(false);
                    }
                }
                else {
                    onExtra = true;

                    // Once an extra has been bought on a shell, the buy button is left as it is.
                    if (!shellAutoBuy)
                        EnableBuyExtra();
                    view.getInstructions().ShowExtraInstructions(true);
                    // With a shell, the big ball is hidden and the shown value is 0; otherwise the
                    // value is the next extra's stake.
                    if (OnShell() == true) {
                        ballsController.DisableBigBall();
                        view.powerUpComp.OnShellPanel();
                        ballsController.UpdateValue(0);
                    } else {
                        ballsController.UpdateValue(engine.newExtra.stake);
                    }
                    ballsController.OnExtraBalls(true);
                }
            }
            else if (engine.over) {
                DisableBuyExtra(false);

                // The round stays open after a matching draw unless postAction is set, and it also
                // stays open while a power-up is in use.
                if ((currentDraw.matched && !postAction) || onUsingPowerup)
                    return;

                EndRound();
            }
        }

        public override void OnIntervalGame (bool silent) {
            // Does nothing while the engine still holds a round.
            if (engine.round != null) return;
            
            view.bigBallTransitionState = false;
            base.OnIntervalGame(silent);
            view.gameSettings.gameObject.SetActive(true);

            if (!silent) {
                soundController.FadeChangeMusic(
                    assetController.GetAsset<AudioClip>("trilha_siri_idle_v2"),
                    MUSIC_FADE_TIME,
                    IDLE_MUSIC_VOLUME);
            }
        }

        public override void EndRound () {
            if (engine.round == null) return;
         
            if (OnShell()) {
                BallsController.MEE.DisableBigBall();
                view.powerUpComp.FinishShell();
            }

            siriMascotController.InGame = false;

            cardd.HideBorder();
            view.balloonContainer.KillAllBalloons();
            view.powerUpComp.Reset();

            shellAutoBuy = false;
            // The buttons come back 1 s later, called by name, after base.EndRound has run.
            Invoke("InvokeEnableButtons", 1.0f);
            base.EndRound();
        }

        private void InvokeEnableButtons () {
            view.playButtonController.EnableButtons();
        }

        public override void BuyExtraBall () {
            base.BuyExtraBall();
            // Auto-buy is armed only while extras remain callable, no power-up is in use and a
            // shell is set.
            if (engine.canCallExtra == false || onUsingPowerup) {
                return;
            }
            if (OnShell() == false) {
                return;
            }
            if (shellAutoBuy == false) {
                shellAutoBuy = true;
            }
            // Card slots are enabled on every such buy, not just the first.
            SiriCardd.ME.EnableSlots();
        }


        public void ShowPrizeExtra () {
            // Mirrors CheckState: a claw in use disables buying. Otherwise buying is enabled, with
            // the end button following whether the shell is idle, and the card border marks the
            // extra.
            if (engine.canCallExtra) {
                if (onUsingPowerup && view.powerUpComp.currentType == typeof(ClawPowerUp))
                {
                    DisableBuyExtra(false);
                    return;
                }
                ballsController.EnableBuyExtra(engine.shellPower.idle, false);
                cardd.OnBorderExtra();
            } else {
                // With no extra available, the view falls back to regular balls with the jumping
                // balls on.
                ballsController.DisableBigBall();
                ballsController.OnRegularBalls();
                ballsController.TurnOnBallsJumping();
            }
        }

        public override void CallPowerUp () {
            view.levelBar.ShowSunBooster();
            base.CallPowerUp();
        }

        public override void ResetMachine () {
            ballsController.DisableBigBall();
            view.gameSettings.gameObject.SetActive(true);
            base.ResetMachine();
        }
    }
}
