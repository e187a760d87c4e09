/*
 * Drives the Siri mascot on top of the shared mascot controller. Initiate builds the speech alert,
 * wires the default tap action and starts a repeating idle timer. The other methods sequence
 * animations, DOTween moves and screen transitions for alerts, the skin screen, the bonus level-up
 * and the claw power-up. The inSkinScreen and inBonusScreen flags, with InGame and the view's
 * transition state, decide whether idle animations run and whether taps are honoured. Alerts
 * re-arm the mascot button through SetMascotEvent, so a tap runs the latest callback and hides the
 * alert.
 */
using System.Collections;
using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.siri.components.card;
using com.zalrotor.zenmeria.siri.components.mascot;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.settings;
using com.zalrotor.zenmeria.siri.main;
using DG.Tweening;
using UnityEngine;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.domain.navigation;
using com.zalrotor.airong.utils.view;
using UnityEngine.Events;
using com.zalrotor.airong.utils;
using AlertType = com.zalrotor.zenmeria.components.mascots.alert.AlertType;

namespace com.zalrotor.zenmeria.siri.controllers {
    public class SiriMascotController
        : MascotController<SiriMascotController, SiriMascot, SiriMascotAlert, SiriView, SiriAssetController> {
        private const bool LOG = false;
        /// <summary>
        /// Set by SkinEvent and cleared by SkinBackEvent; while it is true, idle animations stop
        /// and taps on a bonus alert are ignored.
        /// </summary>
        private bool inSkinScreen = false;
        /// <summary>
        /// Set by BonusEvent and cleared only by endBonusEvent; idle animations are paused in
        /// between.
        /// </summary>
        private bool inBonusScreen = false;
        /// <summary>
        /// Captured by SkinEvent just before it tilts the mascot; SkinBackEvent tweens back to it.
        /// </summary>
        private Quaternion originalMascotRotation;

        protected override SiriAssetController assetController {
            get { return SiriAssetController.ME; }
        }

        /// <summary>
        /// Must run before the other methods, because they rely on the mascot and alert that only
        /// this method sets.
        /// </summary>
        public void Initiate (SiriMascot mascot) {
            var mascotAlert = Instantiate(assetController.GetAsset<GameObject>("SiriAlert"));
            mascotAlert.transform.SetParent(mascot.transform);
            mascotAlert.transform.SetOrderInLayer(45);
            // The offsets and the 1.2 scale are local, so the bubble stays placed relative to the
            // mascot it is parented to.
            mascotAlert.transform.localPosition = new Vector3(4.36f, 4.23f, 0f);
            mascotAlert.transform.localScale = Statics.VECTOR3_ONE * 1.2f;
            mascotAlert.transform.Rotate(Statics.VECTOR3_ZERO);
            mascotAlert.transform.AddShadersToObject(true);

            alert = mascotAlert.AddComponent<SiriMascotAlert>();

            this.mascot = mascot;
            mascot.SetDefaultAction(SkinEvent, mascot.PlayRandomPokeSound);
            currentAlertType = AlertType.NONE;
            // Called by name: the first run is after 10 s and then every 10 s. Renaming
            // IdleAnimateMascot would silently stop it.
            InvokeRepeating("IdleAnimateMascot", 10f, 10f);
        }

        private void IdleAnimateMascot () {
            // The idle animation is skipped during a round, during a screen transition, and while
            // on the skin or bonus screen.
            if (mascot == null || InGame || view.inScreenTransition || inSkinScreen || inBonusScreen)
            {
                return;
            }

            mascot.PlayRandomIdleAnima();
        }

        public void PlayRandomMarkAnima () {
            mascot.PlayRandomMarkAnima();
        }

        public void PlayBingo () {
            mascot.PlaySpecificAnima("Prize1", SiriMascot.EYE_ANIMATE.EYE_CLOSE, 1.5f, SiriMascot.MOUTH_ANIMATE.SHOUT, 2f);
        }

        protected override void ShowAlert (AlertType type) {
            // The bubble appears 0.3 s after the mascot animation below starts.
            StartCoroutine(DelaySiriAlert(0.3f));
            switch (type) {
                case AlertType.INSUFFICIENT_FUNDS:
                    mascot.PlaySpecificAnima("LookRight", SiriMascot.EYE_ANIMATE.EYE_CLOSE, 1.5f, SiriMascot.MOUTH_ANIMATE.HELP, 1.5f);
                    // Tapping opens the store: "coins" makes NoFundEvent pass true to Carry, while
                    // the ENERGY case passes "powers" and therefore false.
                    SetMascotEvent(() => NoFundEvent("coins"));
                    break;

                case AlertType.SKIN:
                    mascot.PlaySpecificAnima("LookRight", SiriMascot.EYE_ANIMATE.EYE_CLOSE, 1.5f, SiriMascot.MOUTH_ANIMATE.SHOUT, 2f);
                    SetMascotEvent(SkinEvent);
                    break;

                case AlertType.BONUS:
                    mascot.PlaySpecificAnima("LookRight", SiriMascot.EYE_ANIMATE.EYE_CLOSE, 1.5f, SiriMascot.MOUTH_ANIMATE.SHOUT, 2f);
                    sound.PlayFx(
                        SiriAssetController.ME.GetAsset<AudioClip>("levelup_crabcall"), 1f, 0.1f);
                    LipSync(0, false);
                    SetMascotEvent(BonusEvent);
                    break;

                case AlertType.ENERGY:
                    mascot.PlaySpecificAnima("LookRight", SiriMascot.EYE_ANIMATE.EYE_CLOSE, 1.5f, SiriMascot.MOUTH_ANIMATE.HELP, 1.5f);
                    SetMascotEvent(() => NoFundEvent("powers"));
                    
                    // Only the energy alert hides itself, 4 s later; the other alerts stay until
                    // the mascot is tapped or the alert is hidden elsewhere.
                    Invoke("HideAlert", 4f);
                    break;

                default:
                    // NONE, or any unlisted value, has no alert and throws.
                    throw new ZalrotorException("NO ALERT SELECTED TO SHOW");
            }
        }

        public void LipSync (int loops = 0, bool withCalback = false) {
            mascot.LipSync(loops, withCalback);
        }

        public override void SetMascotEvent (UnityAction callback) {
            // Clearing first leaves only the latest callback on the button.
            mascot.button.RemoveAllEvents();
            mascot.button.AddClickEvent(() => HideAndAction(callback));
            mascot.button.Enable(true, 0.8f);
        }

        private void HideAndAction (UnityAction callback) {
            // A bonus alert tapped on the skin screen or during a round does nothing and stays
            // shown, so the level-up cannot start then.
            if (currentAlertType == AlertType.BONUS && (inSkinScreen || InGame))
            {
                return;
            }

            // A null callback still hides the alert.
            if (callback != null)
                callback();

            HideAlert();
        }

        private IEnumerator DelaySiriAlert (float delay) {
            yield return new WaitForSeconds(delay);
            alert.ShowAlert();
        }

        public void ApplySkin (int skinId) {
            mascot.ApplySkin(skinId);

            // During a screen transition the skin changes without the Clothes animation.
            if (!view.inScreenTransition)
                mascot.PlayAnima("Clothes");
        }

        public override void RandomAnimaEvent () {
            mascot.PlayRandomIdleAnima();
        }

        public void playAnima (string animaName) {
            mascot.PlayAnima(animaName);
        }

        public override void SkinEvent () {
            // The skin screen cannot open during a round or a transition.
            if (InGame || view.inScreenTransition)
            {
                return;
            }

            inSkinScreen = true;
            mascot.PlayAnima("Walk");

            // Both tweens wait 0.6 s. The walk to x 0 lasts 0.8 s and the tilt 0.3 s, so the tilt
            // ends at 0.9 s and the move at 1.4 s.
            mascot.transform.DOLocalMoveX(0f, 0.8f).SetDelay(0.6f);
            originalMascotRotation = mascot.transform.localRotation;
            mascot.transform.DOLocalRotate(new Vector3(6.1f, 358f, 359f), 0.3f).SetDelay(0.6f);


            view.TransitionToSkinScreen();
        }

        public void SkinBackEvent () {
            if (InGame || view.inScreenTransition)
            {
                return;
            }

            inSkinScreen = false;

            // Reapplies the skin stored in settings, which also plays Clothes unless a transition
            // is running.
            ApplySkin(SettingsController.ME.skin);

            view.OnChooseSkin();

            mascot.PlayAnima("Walk");

            // Restores the default tap action that opens the skin screen.
            SetMascotEvent(SkinEvent);

            // Mirrors SkinEvent: after the same 0.6 s delay the mascot walks back to x -2.6 and
            // turns to the saved rotation.
            mascot.transform.DOLocalMoveX(-2.6f, 0.8f).SetDelay(0.6f);
            mascot.transform.DOLocalRotate(originalMascotRotation.eulerAngles, 0.3f).SetDelay(0.6f);
            
            HideAlert();
        }

        public void OnPowerupClaw () {
            mascot.PlayAnima("Walk");

            // Timed from the call: the walk ends at 0.4 s, and the move and tilt wait 1.5 s, so
            // they run from 1.9 s to 2.7 s, just before AnimationMascotClaw fires at 3.0 s.
            mascot.transform.DOLocalMoveX(0f, 0.4f)
                  .OnComplete(() => {
                                  mascot.PlayAnima("Prize2");
                                  mascot.transform.DOLocalMove(new Vector3(0.13f, 4.48f, 6.1f), 0.8f).SetDelay(1.5f);
                                  mascot.transform.DOLocalRotate(new Vector3(355f, 349.6f, 0f), 0.8f).SetDelay(1.5f);

                                  view.instructionsComp.ShowClawInstructions();

                                  SiriCardd.ME.OnBorderExtra();
                              });

            // Scheduled from the call rather than from the tween, so it fires at 3.0 s regardless
            // of the tween.
            Invoke("AnimationMascotClaw", 3.0f);
        }

        void AnimationMascotClaw()
        {
            SiriCardd.ME.EnableSlots();
            mascot.PlayAnima("WheelDance");
        }

        /// <summary>
        /// callback is invoked without a null check, so callers must pass one; it runs once the 0.8
        /// s move to (0, 0, 15) completes.
        /// </summary>
        public void OnClawChosen (Vector3 pos, UnityAction callback) {
            view.instructionsComp.HideClawInstructions();

            // The mouth stays hidden until the return move in OnFinishClawPowerup completes.
            mascot.hideMouth();
            mascot.transform.DOLocalMove(new Vector3(0f, 0f, 15f), 0.8f)
                  .OnComplete(() => {
                                  OnFinishClawPowerup();
                                  callback();
                              });
        }

        private void OnFinishClawPowerup () {
            // The return move runs from 1.3 s to 2.0 s after the call; the rotation below starts
            // at 2.0 s, once the mascot is back in place.
            mascot.transform.DOLocalMove(view.mascotDefLocalPosition, 0.7f)
                  .SetDelay(1.3f)
                  .OnComplete(() => mascot.showMouth());
            
            mascot.transform.DOLocalRotate(new Vector3(6.1f, 340f, 356f), 0.7f).SetDelay(2f);
        }

        public void BonusEvent () {
            // Idle animations stay blocked until endBonusEvent is called.
            inBonusScreen = true;
            LevelController.ME.levelUp();
        }

        public void endBonusEvent()
        {
            inBonusScreen = false;
        }

        public void NoFundEvent (string stats) {
            // Only "coins" gives true; any other string, such as "powers", gives false.
            Screens.STORE_SCREEN.trigger(new Carry(stats == "coins"));
        }

        public void PowerUpEvent () {
            SiriRoundController.ME.CallPowerUp();
        }

        public void PlaySpecificAnima (string idAnima, SiriMascot.EYE_ANIMATE eyeType, float delayEye,
                                       SiriMascot.MOUTH_ANIMATE mouthType, float delayMouth)
        {
            mascot.PlaySpecificAnima(idAnima, eyeType, delayEye, mouthType, delayMouth);
        }
    }
}
