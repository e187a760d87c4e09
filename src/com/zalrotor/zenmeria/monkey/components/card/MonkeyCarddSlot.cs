/*
 * A bingo card cell for the monkey game that extends the generic slot with its own fonts, colors,
 * sounds, particles and powerup daubers. Clicking the slot's button calls MarkSlot with the round
 * controller's current draw, which reaches DoMarkSlot. When the number matches, DoMarkSlot sets
 * the state to MARKED and notifies the card. It then either advances to the next ball or, during
 * extra balls, reopens or blocks extra-ball buying and dispatches the extra. The State setter
 * redraws the slot for each state and first resets its visuals unless the energy powerup is on. A
 * center slot shows a "free" label instead of its number, and several methods keep that label and
 * the marked overlay in step with bingo animations and the energy powerup.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.extensions;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.components.ads.@base;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.badge;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.managers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.ui.d2.components.panelNotification;
using com.zalrotor.domain.ui.d2.panel;
using com.zalrotor.domain.ui.vfx;
using com.zalrotor.zenmeria.components.AdsManager.scenes;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.card.lottery;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.components.lottery.slot;
using com.zalrotor.zenmeria.components.PanelBuy;
using com.zalrotor.zenmeria.components.PanelBuy.confirm;
using com.zalrotor.zenmeria.components.scroller;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.engine.panelNotification;
using com.zalrotor.zenmeria.monkey.engine.powerups;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.zenmeria.monkey.panel;
using com.zalrotor.zenmeria.panel.prize;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Core.Easing;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening.Plugins.Core;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.monkey.components.card {
    /// <summary>
    /// Binds the generic slot base to MonkeyAssetController, the singleton that supplies the
    /// sprites, prefabs and clips loaded below.
    /// </summary>
    public class MonkeyCarddSlot : ZENMERIACarddSlot<MonkeyAssetController> {
        /// <summary>
        /// Handed to the base class through the defaultTime override.
        /// </summary>
        private const float DEFAULT_TIME = 0;
        /// <summary>
        /// Color used for the text, the free label and powerup daubers of slots in the BINGO state.
        /// </summary>
        public static Color SLOT_PATTERN_COLOR = ColorUtils.ColorHEX(0x952388);
        /// <summary>
        /// Set by SetSlot(int, bool) or ApplyCenterConfig; it makes Reset, the BINGO state and the
        /// bingo animation work on textFree instead of the number.
        /// </summary>
        bool isCenterSlot = false;
        /// <summary>
        /// While true, the State setter skips Reset, so the color from EnablePowerupEnergy survives
        /// state changes until DisablePowerupEnergy restores the per-state color.
        /// </summary>
        bool onPowerupEnergy = false;

        public ZalrotorText textFree;
        /// <summary>
        /// If this is null when a dauber is drawn, it is filled with the last called powerup and
        /// kept from then on.
        /// </summary>
        public MonkeyPowerUp powerupForCheck;
        protected override MonkeyAssetController assetController => MonkeyAssetController.ME;
        protected override float defaultTime => DEFAULT_TIME;
        /// <summary>
        /// Creates the TextFree label, which stays hidden until ApplyCenterConfig or
        /// ShowCenterMarked shows it.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            this.textFree = base.TransformChildAddComponent<ZalrotorText>(base.gameObject, "TextFree");
            this.textFree.gameObject.SetActive(false);
        }
        /// <summary>
        /// After the base setup this replaces the number font and adds a click handler that marks
        /// the slot with the current draw as a manual mark (powerup false).
        /// </summary>
        public override void SetSlot(int num) {
            base.SetSlot(num);
            this.text.currentText.font = CommonAssetController.ME.GetAsset<Font>("BalooTammaRegular");
            this.text.currentText.fontStyle = FontStyle.Normal;

            this.button.AddClickEvent(delegate {
                this.MarkSlot(MonkeyRoundController.ME.safeCurrentDraw, false);
            });
        }
        /// <summary>
        /// Center configuration runs last, so its hidden number and free label are applied after
        /// the regular slot setup.
        /// </summary>
        public void SetSlot(int num, bool center) {
            this.isCenterSlot = center;
            this.SetSlot(num);
            if (this.isCenterSlot) this.ApplyCenterConfig();
        }
        protected override void DoMarkSlot(Draw draw, bool powerup) {
            this.powerupMarked = powerup;
            // While the dice wild powerup is in use, any slot that is not yet marked is reported
            // as the chosen slot. This happens before the shake guard and number check, so a
            // non-matching number can still be chosen.
            if (this.State != SlotState.MARKED && MonkeyRoundController.ME.onUsingPowerup && MonkeyView.ME.powerupComp.monkeyDiceWild)
                MonkeyView.ME.powerupComp.OnSlotDiceChosen(this);
            // Marks are ignored while the shake tween runs; isShaking is cleared when that tween
            // completes.
            if (this.isShaking) return;
            // The mascot reacts only to manual marks of an ACTIVE slot.
            if (this.State == SlotState.ACTIVE && !this.powerupMarked) ZalrotorSingleton<MonkeyMascotController>.ME.PlayRandomMarkAnima();

            Utils.print("STATE = " + this.State);
            Utils.print("number = " + this.number + " draw number = " + draw);
            // A hit needs an ACTIVE or POWERUP_PATTERN slot whose number equals the draw's; any
            // other case falls to the shake branch.
            if ((this.State == SlotState.ACTIVE || this.State == SlotState.POWERUP_PATTERN) && this.number == draw.number) {
                MonkeyCardd.ME.lastSlotUpdated = this;
                this.State = SlotState.MARKED;
                // The card's answer gates the checks and ball flow below.
                bool powerupMissing = MonkeyCardd.ME.OnMarkSlot((MonkeyDraw)draw, this, this.powerupMarked);
                MonkeyCardd.ME.HitCard(base.transform.position);
                StopTextEffects();
                SoundController.ME.RandomPlayFx(new AudioClip[] { CommonAssetController.ME.GetAsset<AudioClip>("marcacaov3_1"), CommonAssetController.ME.GetAsset<AudioClip>("marcacaov3_2"), CommonAssetController.ME.GetAsset<AudioClip>("marcacaov3_3") });
                bool checkState = true;

                // Only matched draws marked by hand are committed to the engine; powerup marks are
                // not.
                if (draw.matched && !this.powerupMarked) MonkeyGameEngine.ME.commitDraw(draw);
                // Example: regular ball, manual mark, OnMarkSlot returned false. Then checkState
                // is false, so CheckPowerUp runs, CheckState is skipped and NextBall advances the
                // round.
                if ((!MonkeyRoundController.ME.onExtra && !this.powerupMarked && !powerupMissing)) checkState = false;
                // A manual mark for which OnMarkSlot returned true runs no checks here.
                if (this.powerupMarked || !powerupMissing) {
                    MonkeyRoundController.ME.CheckPowerUp();
                    if (checkState) MonkeyRoundController.ME.CheckState();
                }
                if (!MonkeyRoundController.ME.onExtra && !this.powerupMarked && !powerupMissing) MonkeyRoundController.ME.NextBall();
                else if (MonkeyRoundController.ME.onExtra) {
                    if (!MonkeyRoundController.ME.lastBallMatch && !powerupMissing) {
                        if(MonkeyRoundController.ME.onUsingPowerup && MonkeyView.ME.powerupComp.currentType == typeof(DicePowerUp)) MonkeyRoundController.ME.DisableBuyExtra(false);
                        else MonkeyRoundController.ME.EnableBuyExtra();
                    }
                    if (!this.powerupMarked) MonkeyRoundController.ME.OnDispatchExtra();
                }
            } else {
                // Slots that are already marked ignore the click silently, with no shake or sound.
                if (this.State == SlotState.MARKED) return;
                this.isShaking = true;
                // Shakes the number for 0.4 s by up to 45 degrees, plays a shot sound and
                // re-enables the button.
                text.transform.DOShakeRotation(.4f, 45f).OnComplete(delegate { isShaking = false; });
                SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("disparo_bola"));
                button.Enable(true, .1f);
            }
        }
        /// <summary>
        /// Particles burst only when the slot first enters POWERUP_PATTERN. Because the setter
        /// ignores an unchanged state, repeat calls skip the reset and only restyle the slot for
        /// the new pattern.
        /// </summary>
        public override void SetMissing(PatternProduce ps) {
            if (this.State != SlotState.POWERUP_PATTERN) {
                this.mActivateMissingParticle.gameObject.SetActive(true);
                this.mActivateMissingParticle.PlayParticles(delay: 0f);
            }
            this.State = SlotState.POWERUP_PATTERN;
            this.SetMissingPattern(ps.pattern);
        }
        /// <summary>
        /// Each known pattern shows its own missing image, text colors and particles, switches to
        /// the faster music track and adds its flag to the card's shared missing state. Unknown
        /// patterns get the generic image with both particles off.
        /// </summary>
        private void SetMissingPattern(Pattern pattern) {
            this.mTextExpectation.color = ColorUtils.ColorHEX(0xFDFA3A);
            this.mTextExpectation.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 45);
            if (pattern.id == MonkeyPatterns.JACKPOT.id) {
                this.mImageMissing5.gameObject.SetActive(true);
                this.text.color = Color.white;

                this.textShadow.enabled = true;
                this.textShadow.effectColor = ColorUtils.ColorHEX(0x510000);
                this.expectationOutline.effectColor = ColorUtils.ColorHEX(0x931503);
                this.expectationOutline.effectDistance = new Vector2(3, 3);

                this.mTextExpectation.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 55);

                // The card-wide fingersCrossed flag lets the cross-finger sound play once across
                // all slots.
                if(!MonkeyCardd.ME.fingersCrossed) {
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("zcrossfinger"));
                    MonkeyCardd.ME.fingersCrossed = true;
                }

                SoundController.ME.FadeChangeMusic(MonkeyAssetController.ME.GetAsset<AudioClip>("Trilha_Macaco_run"), MonkeyRoundController.MUSIC_FADE_TIME, MonkeyRoundController.GAME_HOT_MUSIC_VOLUME);
                MonkeyCardd.ME.patternMissingState |= MonkeyCardd.PatternMissingState.NONE;
                this.mJackpotMissingParticle.gameObject.SetActive(true);
                this.mJackpotMissingParticle.PlayParticles(true, 0);
            }
            else if (pattern.id == MonkeyPatterns.FUJI.id) {
                this.mImageMissing4.gameObject.SetActive(true);
                this.text.color = Color.black;
                this.textShadow.enabled = true;
                this.textShadow.effectColor = ColorUtils.ColorHEX(0xF9C4FF);
                SoundController.ME.FadeChangeMusic(MonkeyAssetController.ME.GetAsset<AudioClip>("Trilha_Macaco_run"), MonkeyRoundController.MUSIC_FADE_TIME, MonkeyRoundController.GAME_HOT_MUSIC_VOLUME);

                MonkeyCardd.ME.patternMissingState |= MonkeyCardd.PatternMissingState.FUJI;
                this.mMissingParticle.gameObject.SetActive(true);
                this.mMissingParticle.PlayParticles(true, 0);
            }
            else if (pattern.id == MonkeyPatterns.YING_YANG.id) {
                this.mImageMissing2.gameObject.SetActive(true);
                this.text.color = Color.black;

                this.textShadow.enabled = true;
                this.textShadow.effectColor = ColorUtils.ColorHEX(0xFEFF9B);

                SoundController.ME.FadeChangeMusic(MonkeyAssetController.ME.GetAsset<AudioClip>("Trilha_Macaco_run"), MonkeyRoundController.MUSIC_FADE_TIME, MonkeyRoundController.GAME_HOT_MUSIC_VOLUME);
                MonkeyCardd.ME.patternMissingState |= MonkeyCardd.PatternMissingState.YING_YANG;
                this.mMissingParticle.gameObject.SetActive(true);
                this.mMissingParticle.PlayParticles(true, 0);
            }
            else if (pattern.id == MonkeyPatterns.MONKEY.id) {
                this.mImageMissing3.gameObject.SetActive(true);
                this.text.color = Color.black;

                this.textShadow.enabled = true;
                this.textShadow.effectColor = ColorUtils.ColorHEX(0xCCFFFB);
                SoundController.ME.FadeChangeMusic(MonkeyAssetController.ME.GetAsset<AudioClip>("Trilha_Macaco_run"), MonkeyRoundController.MUSIC_FADE_TIME, MonkeyRoundController.GAME_HOT_MUSIC_VOLUME);
                MonkeyCardd.ME.patternMissingState |= MonkeyCardd.PatternMissingState.MONKEY;

                mMissingParticle.gameObject.SetActive(true);
                mMissingParticle.PlayParticles(true, 0);
            }
            else {
                this.text.color = Color.black;
                this.textShadow.enabled = false;
                this.mImageMissing1.gameObject.SetActive(true);
                this.mMissingParticle.gameObject.SetActive(false);
                this.mJackpotMissingParticle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Setting the current value returns early, so animations are not replayed. Text offsets go
        /// back to defaults on every change, and only POWERUP_PATTERN overrides them.
        /// </summary>
        public override SlotState State {
            get { return state; }
            set {
                if (this.state == value) return;
                this.state = value;
                if (!this.onPowerupEnergy) {
                    this.Reset();
                }
                this.text.GetComponent<RectTransform>().offsetMax = new Vector2(0, 20);
                this.text.GetComponent<RectTransform>().offsetMin = new Vector2(0, -30);

                switch (state) {
                    case SlotState.WARNING:
                        break;
                    case SlotState.ACTIVE:
                        break;
                    case SlotState.SPOTED:
                        break;
                    case SlotState.MARKED:
                        this.slotbase.image.color = Color.white;
                        this.text.color = slotMarkedColor;
                        this.slotMarked.gameObject.SetActive(true);
                        CheckPowerUpDauber(this.state);
                        break;
                    case SlotState.POWERUP_PATTERN:
                        this.text.GetComponent<RectTransform>().offsetMax = new Vector2(0, 26);
                        this.text.GetComponent<RectTransform>().offsetMin = new Vector2(0, -20);
                        this.slotMissing.gameObject.SetActive(true);
                        // The slot moves to the last sibling so it renders above its neighbours
                        // during the pulse.
                        this.transform.SetSiblingIndex(MonkeyView.ME.cardd.slotsContainer.transform.childCount - 1);
                        // Two yoyo loops scale to 1.2 over 0.2 s and back over another 0.2 s.
                        this.slotMissing.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), .2f).SetLoops(2, LoopType.Yoyo);
                        break;
                    case SlotState.IDLE:
                        this.slotbase.image.color = Color.white;
                        this.slotMarked.gameObject.SetActive(false);
                        break;
                    case SlotState.BINGO:
                        this.slotPattern.gameObject.SetActive(true);
                        // A center slot in BINGO hides its marked overlay and colors its free
                        // label instead of the number.
                        if (this.isCenterSlot) {
                            this.slotMarked.gameObject.SetActive(false);
                            this.textFree.color = SLOT_PATTERN_COLOR;
                        } else {
                            this.text.color = SLOT_PATTERN_COLOR;
                            CheckPowerUpDauber(this.state);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Applies only to powerup marks and hides the number even when the powerup type has no
        /// dauber sprite. Snowball, katana and dice powerups each get an instantiated DbPowerup
        /// image, centered and scaled to 0.7.
        /// </summary>
        private void CheckPowerUpDauber(SlotState state) {
            if (!this.powerupMarked) return;
            string dauberSpriteName = null;
            // Falls back to the most recently called powerup and caches it in powerupForCheck.
            if (this.powerupForCheck == null && MonkeyPowerUpController.ME.calledPowerups != null)
                this.powerupForCheck = MonkeyPowerUpController.ME.calledPowerups[MonkeyPowerUpController.ME.calledPowerups.Count - 1];

            if (this.powerupForCheck is SnowballPowerUp) dauberSpriteName = "db_snowball";
            else if (this.powerupForCheck is KatanaPowerUp) dauberSpriteName = "db_sword";
            else if (this.powerupForCheck is DicePowerUp) dauberSpriteName = "db_dice";

            this.text.currentText.enabled = false;
            if (dauberSpriteName != null) {
                this.imagePowerup = GameObject.Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("DbPowerup")).gameObject.AddComponent<ZalrotorImage>();
                this.imagePowerup.SetSprite(MonkeyAssetController.ME.GetSprite(dauberSpriteName));
                // Uses the same color as the text for that state.
                this.imagePowerup.image.color = state == SlotState.BINGO ? SLOT_PATTERN_COLOR: slotMarkedColor;
                this.imagePowerup.transform.SetParent(base.transform);
                this.imagePowerup.transform.localPosition = Statics.VECTOR3_ZERO;
                this.imagePowerup.transform.localScale = new Vector3(.7f, .7f, .7f);
            } 
            // In BINGO the dauber is hidden and reappears after 2.5 s through ShowPowerupDauber;
            // this also hides a dauber left from an earlier call.
            if(state == SlotState.BINGO && this.imagePowerup != null) {
                this.imagePowerup.gameObject.SetActive(false);
                this.Invoke(nameof(ShowPowerupDauber), 2.5f);
            }
        }

        private void ShowPowerupDauber() => this.imagePowerup.gameObject.SetActive(true);
        /// <summary>
        /// After the base reset, a center slot gets back its marked overlay and the marked color of
        /// its free label.
        /// </summary>
        protected override void Reset() {
            base.Reset();
            if (this.isCenterSlot) {
                this.slotMarked.gameObject.SetActive(true);
                this.textFree.color = slotMarkedColor;
            }
        }

        /// <summary>
        /// Letter of the last bingo column played; kept between calls.
        /// </summary>
        string str = "";
        /// <summary>
        /// Indexes 0 to 4 play the "slot_b" to "slot_o" sprite sequences at 24 frames per second,
        /// and -1 skips the letter. Any other index leaves str empty and requests "slot_".
        /// TurnOffBingo runs by name after animaTime seconds.
        /// </summary>
        public override void TurnOnBingo(int bingoIndex, float animaTime) {
            this.bingoBg.loop = 0;
            this.bingoBg.Play();

            if (bingoIndex != -1) {
                str = "";
                switch (bingoIndex) {
                    case 0:
                        str = "b";
                        break;
                    case 1:
                        str = "i";
                        break;
                    case 2:
                        str = "n";
                        break;
                    case 3:
                        str = "g";
                        break;
                    case 4:
                        str = "o";
                        break;
                }

                this.bingoText.RemoveAllMovie();
                this.bingoText.AddMovie(MonkeyAssetController.ME.GetSprites("slot_" + str), 24f);
                this.bingoText.Play();

                if (this.isCenterSlot) this.textFree.gameObject.SetActive(false);
            }

            this.slotBingo.gameObject.SetActive(true);
            this.Invoke("TurnOffBingo", animaTime);
        }

        /// <summary>
        /// The free label comes back only when the energy powerup is not active.
        /// </summary>
        public override void TurnOffBingo() {
            base.TurnOffBingo();
            if (this.isCenterSlot && !MonkeyView.ME.powerupComp.onEnergyPowerup) this.textFree.gameObject.SetActive(true);
        }
        /// <summary>
        /// Recolors the number and stops the State setter from resetting it.
        /// </summary>
        public void EnablePowerupEnergy() {
            this.text.color = ColorUtils.ColorHEX(0xCB47BE);
            this.onPowerupEnergy = true;
        }
        /// <summary>
        /// Restores the color of the current state. POWERUP_PATTERN is left alone because
        /// SetMissingPattern styled it.
        /// </summary>
        public void DisablePowerupEnergy() {
            this.onPowerupEnergy = false;
            switch (this.state) {
                case SlotState.WARNING:
                case SlotState.ACTIVE:
                case SlotState.SPOTED:
                case SlotState.IDLE:
                    this.text.color = this.slotColor;
                    break;
                case SlotState.MARKED:
                    this.text.color = this.slotMarkedColor;
                    break;
                case SlotState.POWERUP_PATTERN:
                    break;
                case SlotState.BINGO:
                    if (this.isCenterSlot) this.textFree.color = SLOT_PATTERN_COLOR;
                    else this.text.color = SLOT_PATTERN_COLOR;
                    break;
            }
        }
        /// <summary>
        /// Also sets isCenterSlot, so it can be called without SetSlot(int, bool). It hides the
        /// number, shows the overlay and an upper-cased localized "free" label.
        /// </summary>
        public void ApplyCenterConfig() {
            this.text.gameObject.SetActive(false);
            this.slotMarked.gameObject.SetActive(true);
            this.isCenterSlot = true;
            this.textFree.gameObject.SetActive(true);
            this.textFree.text = Dictio.ME.Upper("free");
            this.textFree.color = this.slotMarkedColor;
        }
        /// <summary>
        /// Label and overlay are always toggled together, here and in ShowCenterMarked.
        /// </summary>
        public void HideCenterMarked() {
            this.textFree.gameObject.SetActive(false);
            this.slotMarked.gameObject.SetActive(false);
        }
        public void ShowCenterMarked() {
            this.textFree.gameObject.SetActive(true);
            this.slotMarked.gameObject.SetActive(true);
        }
    }
}
