/*
 * Drives one number cell on the bat card: the marking rules, the look of each state, the "one
 * number missing" hints and the bingo celebration. A click passes the current draw to DoMarkSlot,
 * which sets the State property and then calls into BatCardd and BatRoundController to commit the
 * draw, check power-ups, move to the next ball or handle extra balls. The State setter resets the
 * visuals and rebuilds them for the new state. SetMissing and SetMissingPattern choose hint
 * graphics from the pattern and the bingo count. TurnOnBingo runs a timed start/loop/end
 * animation, and a delayed TurnOffBingo removes it again.
 */
using UnityEngine;

using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.engine.powerups;
using com.zalrotor.zenmeria.bat.main;
using UnityEngine.UI;
using DG.Tweening;
using com.zalrotor.zenmeria.controllers;


namespace com.zalrotor.zenmeria.bat.components.card
{
    public class BatCarddSlot : ZENMERIACarddSlot<BatAssetController>
    {
        /// <summary>
        /// Shared by PARTOF slots and by the bingo text, whose colour tween starts and ends on this
        /// colour.
        /// </summary>
        public static readonly Color SLOT_PATTERN_COLOR = ColorUtils.ColorHEX(0x071138);
        private const float  DEFAULT_TIME = 0;

        /// <summary>
        /// The three clips are created in Awake and played one after another by TurnOnBingo.
        /// </summary>
        private ZalrotorMovieClip bingoStart;
        private ZalrotorMovieClip bingoLoop;
        private ZalrotorMovieClip bingoEnd;
        private ZalrotorParticle particle;
        /// <summary>
        /// Chooses the dauber image in CheckPowerUpDauber; when it is null, the last called
        /// power-up fills it, and that value then stays for later checks.
        /// </summary>
        public BatPowerUp powerupForCheck;

        /// <summary>
        /// Exists only while a bingo is showing: TurnOnBingo creates it and TurnOffBingo destroys
        /// it.
        /// </summary>
        private ZalrotorText bText;


        protected override float defaultTime { get { return DEFAULT_TIME; } }
        protected override BatAssetController assetController { get { return BatAssetController.ME; } }

        protected override void Awake()
        {
            // Awake needs a child named "Bingo"; Find returns null without it, and the next line
            // then throws.
            slotBingo = transform.Find("Bingo").gameObject;

            bingoBg = TransformChildAddComponent<ZalrotorMovieClip>(slotBingo, "bgimg");
            bingoBg.gameObject.SetActive(false);

            bingoText = TransformChildAddComponent<ZalrotorMovieClip>(slotBingo, "textimg");
            bingoText.gameObject.SetActive(false);

            // These create empty children, which the lookups below then find by name and turn into
            // movie clips.
            AddGameObject(slotBingo.transform, "bingoStart", null, "");
            AddGameObject(slotBingo.transform, "bingoLoop", null, "");
            AddGameObject(slotBingo.transform, "bingoEnd", null, "");
            // Each clip takes the Bingo container's size, so all three frames cover the same area.
            Vector2 bingoSize = slotBingo.GetComponent<RectTransform>().sizeDelta;
            bingoStart = TransformChildAddComponent<ZalrotorMovieClip>(slotBingo, "bingoStart");
            bingoStart.GetComponent<RectTransform>().sizeDelta = bingoSize;
            bingoLoop = TransformChildAddComponent<ZalrotorMovieClip>(slotBingo, "bingoLoop");
            bingoLoop.GetComponent<RectTransform>().sizeDelta = bingoSize;
            bingoEnd = TransformChildAddComponent<ZalrotorMovieClip>(slotBingo, "bingoEnd");
            bingoEnd.GetComponent<RectTransform>().sizeDelta = bingoSize;

            GameObject particleGo = GameObject.Instantiate(BatAssetController.ME.GetAsset<GameObject>("PrizeBlood"));
            particle = particleGo.AddComponent<ZalrotorParticle>();
            particle.Initiate(slotBingo.transform, 50);
            // The particle is a child of the Bingo container, so it only shows while that
            // container is active.
            particle.transform.localScale = new Vector3(30, 30, 30);

            // The clips start hidden; the TurnOnBingo sequence switches them on one at a time.
            bingoStart.gameObject.SetActive(false);
            bingoLoop.gameObject.SetActive(false);
            bingoEnd.gameObject.SetActive(false);
        }

        public override void SetSlot(int num)
        {
            base.SetSlot(num);

            // Uses the round controller's current draw at the moment of the click, not the draw
            // that existed when the slot was set.
            button.AddClickEvent(() => MarkSlot(BatRoundController.ME.safeCurrentDraw));
        }
     
        protected override void DoMarkSlot(Draw draw, bool powerup = false)
        {
			Utils.log("Current State of Slot : " + number + " | " + State);
            BatDraw d = (BatDraw)draw;
            powerupMarked = powerup;

            // The wildcard choice is handled before the shake lock, so it happens even while the
            // slot is shaking.
            if ( State != SlotState.MARKED && BatRoundController.ME.onUsingPowerup && BatView.ME.powerUpComp.powerUpSlotBall.pendingWildPrize)
                BatView.ME.powerUpComp.powerUpSlotBall.OnSlotWildChosen(this);

            //Lock marking while on esquetirina shake animation.
            if (isShaking) return;

            // The mascot reacts to any click on a markable slot, before the number is compared.
            if(State == SlotState.MARKABLE)
                BatMascotController.ME.PlayRandomMarkAnima();

            // A slot can be marked from MARKABLE or MISSING, and only when its number equals the
            // drawn number.
            if ((State == SlotState.MARKABLE || State == SlotState.MISSING) && this.number == draw.number)
            {
                BatCardd.ME.lastSlotUpdated = this;

                // The state is set before BatCardd.ME.OnMarkSlot is called, and the setter draws
                // the marked look and any power-up dauber.
                State = SlotState.MARKED;
                bool onFever = BatCardd.ME.OnMarkSlot(d, this, powerupMarked);
                BatCardd.ME.HitCard(this.transform.position);
				this.StopTextEffects();

                SoundController.ME.RandomPlayFx(new AudioClip[] { CommonAssetController.ME.GetAsset<AudioClip>("marcacaov3_1"),
                                                                  CommonAssetController.ME.GetAsset<AudioClip>("marcacaov3_2"),
                                                                  CommonAssetController.ME.GetAsset<AudioClip>("marcacaov3_3")});


                // A normal mark outside the extra round with no fever sets check to false; then
                // only CheckPowerUp runs, followed by NextBall. In the extra round with no fever,
                // check stays true, so CheckState runs too.
                bool check = true;

                // Power-up marks never commit the draw to the engine.
                if (draw.matched && !powerupMarked)
                    BatGameEngine.ME.commitDraw(draw);

                if(!BatRoundController.ME.onExtra && !powerupMarked && !onFever)
                    check = false;

                if (powerupMarked || !onFever)
                {
                    BatRoundController.ME.CheckPowerUp();
                    if(check)
                        BatRoundController.ME.CheckState();
                }

                if (!BatRoundController.ME.onExtra && !powerupMarked && !onFever)
                    BatRoundController.ME.NextBall();
                else if (BatRoundController.ME.onExtra)
                {
                    // In the extra round, when the last ball did not match and no fever started,
                    // the extra purchase is disabled while a power-up is in use and enabled
                    // otherwise.
                    if (!BatRoundController.ME.lastBallMatch && !onFever)
                    {
                        if (BatRoundController.ME.onUsingPowerup)
                            BatRoundController.ME.DisableBuyExtra(false);
                        else
                            BatRoundController.ME.EnableBuyExtra();
                    }
                    if (!powerupMarked)
                        BatRoundController.ME.OnDispatchExtra();
                }
            }
            else
            {
                // Clicking an already marked slot does nothing; any other wrong click shakes the
                // number and plays a sound.
                if(State == SlotState.MARKED)
                    return;

				isShaking = true;
				// isShaking stays true until the 0.4 s shake ends, and DoMarkSlot ignores marks
				// until then.
				text.transform.DOShakeRotation(0.4F, 45, 10, 90).OnComplete(() => isShaking = false);
                SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("disparo_bola"));
                button.Enable(true, 0.1F);
            }
        }

        public override void SetMissing(PatternProduce ps)
        {
            // The activation particle plays only on the change into MISSING; calling again for a
            // new pattern refreshes the hint graphics but does not restart it.
            if(State != SlotState.MISSING)
            {
                mActivateMissingParticle.gameObject.SetActive(true);
                mActivateMissingParticle.PlayParticles();
            }

            State = SlotState.MISSING;
            SetMissingPattern(ps.pattern);
        }


        private void SetMissingPattern(Pattern pattern)
        {
            mTextExpectation.color = ColorUtils.ColorHEX(0xFDFA3A);
            mTextExpectation.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 45);

            // The casts to object compare references, so only the BatPatterns.JACKPOT instance
            // itself takes the jackpot look.
            if ((object)pattern == (object)BatPatterns.JACKPOT)
            {
                mImageMissing5.gameObject.SetActive(true);
                text.color = Color.white;
                textShadow.enabled = true;
                textShadow.effectColor = ColorUtils.ColorHEX(0x510000);

                expectationOutline.effectColor = ColorUtils.ColorHEX(0x931503);
                expectationOutline.effectDistance = new Vector2(3, 3);
                // The jackpot hint makes the expectation text 110x55 instead of the default 100x45
                // set above.
                mTextExpectation.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 55);

                // BatCardd.ME.fingersCrossed is set here after the sound, so on the shared card
                // the sound plays only while that flag is false.
                if (!BatCardd.ME.fingersCrossed)
                {
                    SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("zcrossfinger"));
                    BatCardd.ME.fingersCrossed = true;
                }

                mJackpotMissingParticle.gameObject.SetActive(true);
                mJackpotMissingParticle.PlayParticles(true);
            }
            else
            {
                Utils.print("COUNT BINGO ANIMA " + BatCardd.ME.countBingoAnima);
                // Tiers follow BatCardd.ME.countBingoAnima: above 2 gives image 4, 2 gives image
                // 3, 1 gives image 2, and 0 or less gives image 1. For example, a count of 2 shows
                // image 3 with the light cyan shadow. Every tier above zero also fades in the hot
                // music and plays the missing particle.
                if (BatCardd.ME.countBingoAnima > 2)
                {
                    mImageMissing4.gameObject.SetActive(true);
                    text.color = Color.black;
                    textShadow.enabled = true;
                    textShadow.effectColor = ColorUtils.ColorHEX(0xF9C4FF);
                    SoundController.ME.FadeChangeMusic(BatAssetController.ME.GetAsset<AudioClip>("TrilhaBatHot"), 0.8f, 0.45f, true, true);
                    mMissingParticle.gameObject.SetActive(true);
                    mMissingParticle.PlayParticles(true);
                }
                else if (BatCardd.ME.countBingoAnima > 1)
                {
                    mImageMissing3.gameObject.SetActive(true);
                    text.color = Color.black;
                    textShadow.enabled = true;
                    textShadow.effectColor = ColorUtils.ColorHEX(0xCCFFFB);
                    SoundController.ME.FadeChangeMusic(BatAssetController.ME.GetAsset<AudioClip>("TrilhaBatHot"), 0.8f, 0.45f, true, true);
                    mMissingParticle.gameObject.SetActive(true);
                    mMissingParticle.PlayParticles(true);
                }
                else if (BatCardd.ME.countBingoAnima > 0)
                {
                    mImageMissing2.gameObject.SetActive(true);
                    text.color = Color.black;
                    textShadow.enabled = true;
                    textShadow.effectColor = ColorUtils.ColorHEX(0xFEFF9B);
                    SoundController.ME.FadeChangeMusic(BatAssetController.ME.GetAsset<AudioClip>("TrilhaBatHot"), 0.8f, 0.45f, true, true);
                    mMissingParticle.gameObject.SetActive(true);
                    mMissingParticle.PlayParticles(true);
                }
                else
                {
                    // The lowest tier turns off the shadow and both particles.
                    text.color = Color.black;
                    textShadow.enabled = false;
                    mImageMissing1.gameObject.SetActive(true);
                    mMissingParticle.gameObject.SetActive(false);
                    mJackpotMissingParticle.gameObject.SetActive(false);
                }
            }
        }

        override public SlotState State
        {
            get { return state; }
            set
            {
                // Setting the same state again returns early, so Reset and the state animations do
                // not run twice.
                if (state == value)
                    return;

                state = value;
                Reset();
                // Default text offsets are restored on every change; MISSING then replaces them
                // with offsets that move the number up.
                text.GetComponent<RectTransform>().offsetMax = new Vector2(0, 20);
                text.GetComponent<RectTransform>().offsetMin = new Vector2(0, -30);

                switch (state)
                {
                    case SlotState.AWAITING:
                        break;
                    case SlotState.MARKABLE:
                        break;
                    case SlotState.OFF:
                        break;
                    case SlotState.MARKED:
                        slotbase.image.color = Color.white;
                        text.color = slotMarkedColor;
                        slotMarked.gameObject.SetActive(true);

                        //check for powerup dauber
                        CheckPowerUpDauber(state);
                        break;

                    case SlotState.MISSING:
                        text.GetComponent<RectTransform>().offsetMax = new Vector2(0, 33);
                        text.GetComponent<RectTransform>().offsetMin = new Vector2(0, -20);
                        slotMissing.gameObject.SetActive(true);
                        // Moves the slot to the last sibling index of the slots container, which
                        // in Unity UI draws it above the other slots there.
                        this.transform.SetSiblingIndex(BatView.ME.cardd.slotsContainer.transform.childCount - 1);

                        // Two yoyo loops scale the image up to 1.2 over 0.2 s and then back to
                        // where it started.
                        slotMissing.transform.DOScale(new Vector3(1.2F, 1.2F, 1.2F), 0.2f).SetLoops(2, LoopType.Yoyo);
                        break;

                    case SlotState.UNMARKABLE:
                        slotbase.image.color = Color.white;
                        slotMarked.gameObject.SetActive(false);
                        break;
                    case SlotState.PARTOF:
                        slotPattern.gameObject.SetActive(true);
                        text.color = SLOT_PATTERN_COLOR;

                        //check for powerup dauber
                        CheckPowerUpDauber(state);
                        break;
                }
            }
        }

        /// <summary>
        /// Acts only for slots marked by a power-up; it hides the number text and puts a dauber
        /// image for that power-up in its place.
        /// </summary>
        private void CheckPowerUpDauber(SlotState state)
        {
            if (powerupMarked)
            {
                string imageKey = null;

                if (powerupForCheck == null && BatPowerUpController.ME.calledPowerups != null)
                    powerupForCheck = BatPowerUpController.ME.calledPowerups[BatPowerUpController.ME.calledPowerups.Count - 1];
                
                text.currentText.enabled = false;

                // The exact type is compared, so a subclass of one of these power-ups gets no
                // image.
                if (powerupForCheck != null && powerupForCheck.GetType() == typeof(FlashlightPowerUp))
                    imageKey = "db_power_flashlight";

                else if (powerupForCheck != null && powerupForCheck.GetType() == typeof(SpiderPowerUp))
                    imageKey = "db_power_spider";

                else if (powerupForCheck != null && powerupForCheck.GetType() == typeof(StalactitePowerUp))
                    imageKey = "db_power_stalactite";

                else if (powerupForCheck != null && powerupForCheck.GetType() == typeof(MushroomPowerUp))
                    imageKey = "db_power_mushroom";

                else if (powerupForCheck != null && powerupForCheck.GetType() == typeof(SlotballPowerUp))
                    imageKey = "db_power_slot";

                if (imageKey != null)
                {
                    imagePowerup = GameObject.Instantiate(BatAssetController.ME.GetAsset<GameObject>("DbPowerup")).gameObject.AddComponent<ZalrotorImage>();
                    imagePowerup.SetSprite(BatAssetController.ME.GetSprite(imageKey));
                    // A PARTOF slot takes the slot colour; a MARKED slot takes the marked colour.
                    imagePowerup.image.color = state == SlotState.PARTOF ? slotColor : slotMarkedColor;
                    imagePowerup.transform.SetParent(this.transform);
                    imagePowerup.transform.localPosition = Statics.VECTOR3_ZERO;
                    imagePowerup.transform.localScale = new Vector3(0.7F, 0.7F, 0.7F);
                }

                // On PARTOF, the dauber appears after 2.5 s; Invoke finds the method by the name
                // "ShowPowerupDauber", so renaming that method breaks this.
                if (state == SlotState.PARTOF)
                {
                    imagePowerup.gameObject.SetActive(false);
                    Invoke("ShowPowerupDauber", 2.5F);
                }
            }
        }

        private void ShowPowerupDauber()
        {
            imagePowerup.gameObject.SetActive(true);
        }

        public override void TurnOnBingo(int bingoIndex, float animaTime)
        {
           
            slotBingo.gameObject.SetActive(true);

            bingoStart.RemoveAllMovie();
            bingoStart.AddMovie(assetController.GetSprites("BatPrizeStart"), 10, true);
            bingoLoop.RemoveAllMovie();
            bingoLoop.AddMovie(assetController.GetSprites("BatPrizeLoop"), 10, true);
            bingoEnd.RemoveAllMovie();
            bingoEnd.AddMovie(assetController.GetSprites("BatPrizeEnd"), 10, true);

            // The time left after the fixed 0.9 s is split into 0.8 s loop cycles. For example,
            // animaTime 3.0 gives (3.0 - 0.9) / 0.8 = 2.625, which floors to 2, so the loop phase
            // lasts 1.6 s.
            float loops = ( animaTime - 0.9F ) / 0.8F;
            bingoStart.loop = 0;
            int loopsInt = Mathf.FloorToInt(loops);
            bingoEnd.loop = loopsInt;
            bingoLoop.loop = 0;

            // The particle plays when the bingo starts and again when the end clip begins.
            particle.PlayParticles();

            // The timeline runs the start clip for 0.5 s, then the loop clip for loopsInt × 0.8 s,
            // then the end clip for 0.37 s. With animaTime 3.0 that comes to 0.5 + 1.6 + 0.37 =
            // 2.47 s.
            DG.Tweening.DOTween.Sequence()
                .AppendCallback(() => 
                {
                    bingoStart.gameObject.SetActive(true);
                    bingoStart.Play();
                })
                .AppendInterval(0.5F)
                .AppendCallback(() =>
                {
                    bingoStart.gameObject.SetActive(false);
                    bingoLoop.gameObject.SetActive(true);
                    bingoLoop.Play();
                })
                .AppendInterval(loopsInt * 0.8F)
                .AppendCallback(() =>
                {
                    bingoEnd.gameObject.SetActive(true);
                    bingoLoop.gameObject.SetActive(false);
                    bingoEnd.Play();
                    particle.PlayParticles();
                })
                .AppendInterval(0.37F)
                .AppendCallback(() => { bingoEnd.gameObject.SetActive(false); });

            // A copy of the slot's number is placed in the Bingo container so it shows above the
            // bingo animation.
            bText = AddTextField(new Vector2(111, 200), text.text, "BalooTammaRegular", 0);
            bText.transform.SetParent(slotBingo.transform);
            bText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -5);
            bText.fontSize = text.currentText.fontSize;
            bText.color = SLOT_PATTERN_COLOR;

            // Each half of the gold flash lasts animaTime / 6 - 0.05 s, and three loops of two
            // halves take animaTime - 0.3 s; with 3.0 that is 0.45 s each, 2.7 s in total, ending
            // on SLOT_PATTERN_COLOR.
            DG.Tweening.DOTween.Sequence().Append(bText.currentText.DOColor(ColorUtils.ColorHEX(0xFFC000), animaTime / 6 - 0.05F)).Append(bText.currentText.DOColor(SLOT_PATTERN_COLOR, animaTime / 6 - 0.05F)).SetLoops(3);

            // The cleanup is scheduled for the full animaTime, after the sequences above have
            // ended.
            Invoke("TurnOffBingo", animaTime);
        }

        public override void TurnOffBingo()
        {
            // bText is set to null after destruction, so a second call skips the Destroy and only
            // hides the container.
            if(bText != null)
            {
                GameObject.Destroy(bText.gameObject);
                bText = null;
            }
            slotBingo.gameObject.SetActive(false);
        }
    }
}
