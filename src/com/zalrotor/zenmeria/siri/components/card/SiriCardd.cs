/*
 * Drives the on-screen bingo card: it builds the grid of slot objects and a fixed grid of power-up
 * shell positions, marks slots as draws arrive, and plays the prize animations for completed
 * patterns. Initiate must run before any marking or drawing, because it creates slotList,
 * shellPositions and powerUpPosition. When a mark completes patterns, CheckPatternDispatch queues
 * the fresh full produces, and CheckAndCallAnimas plays them one at a time. The bingo branch of
 * the AnimaPattern coroutine continues the chain itself, while the large patterns continue through
 * EndPatternAnima. When the queue empties, control passes to the round controller's
 * OnPostAnimaAction. In extra-ball mode, slot clicks are replaced by a whole-card click that buys
 * an extra ball.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.ds;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.card.generic;
using com.zalrotor.zenmeria.components.card.pattern;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.components.locale;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.particle.controller;
using com.zalrotor.zenmeria.components.particle.type;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.siri.components.bonus.baloon;
using com.zalrotor.zenmeria.siri.components.powerup;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.main;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace com.zalrotor.zenmeria.siri.components.card {
    public class SiriCardd : Cardd<SiriCarddSlot> {
        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened card and is null before any
        /// Awake has run.
        /// </summary>
        public static SiriCardd ME;

        /// <summary>
        /// initPos is the pixel offset of the first slot from the card's top-left corner; spacePos
        /// is the gap added between neighbouring slots, x across columns and y down rows.
        /// </summary>
        private Vector2 initPos = new Vector2(8f, 20f), spacePos = new Vector2(3f, 3f);
        private RectTransform sizeRectangle;
        /// <summary>
        /// Mirrors width and height as last passed to Initiate.
        /// </summary>
        public Vector2 size;

        /// <summary>
        /// Cleared both in Initiate and in Reset.
        /// </summary>
        private readonly Dictionary<int, List<BingoTuple>> missOnePatterns = new Dictionary<int, List<BingoTuple>>();
        public override SiriCarddSlot[,] slotList { get; set; }

        /// <summary>
        /// Rebuilt by each InsertPowerUpSpots; HideSpot indexes it directly, so hiding a coordinate
        /// that was not placed in the latest insertion throws KeyNotFoundException.
        /// </summary>
        private Dictionary<BingoTuple, PowerUpTriggerIcon> shellInTuples;
        /// <summary>
        /// Pool of the three trigger icons created in Awake; InsertPowerUpSpots hands them out by
        /// spot index.
        /// </summary>
        private readonly List<PowerUpTriggerIcon> shellList = new List<PowerUpTriggerIcon>();

        /// <summary>
        /// An 11 by 11 grid of local card positions filled in Initiate, whatever the card's width
        /// and height.
        /// </summary>
        public Vector3[,] shellPositions;
        /// <summary>
        /// Maps each shellPositions entry to a second position whose x and y come from the smaller
        /// stepping grid in Initiate, with a fixed z of -14.
        /// </summary>
        public Dictionary<Vector3, Vector3> powerUpPosition;

        /// <summary>
        /// Cleared in Reset; patternsProduced hands out this same list instance rather than a copy.
        /// </summary>
        private readonly List<PatternProduce> patternsInRound = new List<PatternProduce>();
        public List<PatternProduce> patternsProduced {
            get { return patternsInRound; }
        }

        /// <summary>
        /// Bit flags for the large patterns; AnimaPattern clears a pattern's bit when it plays, and
        /// EndPatternAnima picks the hot music track while any bit is still set.
        /// </summary>
        public PatternMissingState patternMissingState = PatternMissingState.NONE;

        public SiriCarddSlot lastSlotUpdated;
        /// <summary>
        /// Written by HideSpot from the icon's local position just before that icon is disabled.
        /// </summary>
        public Vector3 lastPUPActivePos;

        /// <summary>
        /// FIFO of completed produces waiting to be animated; CheckAndCallAnimas takes one per
        /// step.
        /// </summary>
        private readonly Queue<PatternProduce> animaPatterns = new Queue<PatternProduce>();
        /// <summary>
        /// Used by HitCard: yCorrection lifts the hit point before tilting, and angleHit turns the
        /// position into tilt degrees.
        /// </summary>
        private readonly float yCorrection = 1.9f, angleHit = 0.5f;

        /// <summary>
        /// The "Powerup" child that every RocketArrow receives in CreatePowerupContent.
        /// </summary>
        private GameObject powerupContainer;
        private List<RocketArrow> rocketArrow;

        #region Overrides Methods
        protected override void Awake() {
            base.Awake();
            ME = this;
            // FindChild returns null when no child is named "Powerup", and the .gameObject access
            // then throws.
            powerupContainer = transform.FindChild("Powerup").gameObject;

            // The pattern component is added at runtime to the object at path Card/CardPattern and
            // is initiated with the base class's prizeAlpha.
            GameObject pattern = GameObject.Find("Card/CardPattern");
            cardPatterns = pattern.AddComponent<SiriCardPatterns>();
            cardPatterns.Initiate(prizeAlpha);

            Resources.UnloadUnusedAssets();
            GC.Collect();

            GameObject psObj = SiriAssetController.ME.GetAsset<GameObject>("PowerUpIcon");
            // The bound i <= 2 makes three icons; each is parented to the card at unit scale and
            // stays inactive until it is enabled.
            for (int i = 0; i <= 2; i++) {
                GameObject obj = Instantiate(psObj);
                obj.AddComponent<ZalrotorImage>().SetSprite(SiriAssetController.ME.GetSprite("cardtrigger"));
                PowerUpTriggerIcon putIcon = obj.AddComponent<PowerUpTriggerIcon>();
                shellList.Add(putIcon);
                obj.gameObject.transform.SetParent(transform);
                obj.gameObject.transform.localScale = Statics.VECTOR3_ONE;
                obj.SetActive(false);
            }
            CreatePowerupContent();
        }

        /// <summary>
        /// Builds five arrows whose x starts at -230 and steps by 114, giving -230, -116, -2, 112
        /// and 226; index i matches the column number checked in OnRocketCollumnChoice.
        /// </summary>
        private void CreatePowerupContent() {
            rocketArrow = new List<RocketArrow>();
            float startingPosX = -230f;
            for (int i = 0; i < 5; i++) {
                GameObject obj = Instantiate(SiriAssetController.ME.GetAsset<GameObject>("arrowAnimation"));
                RocketArrow rkt = obj.AddComponent<RocketArrow>();
                rocketArrow.Add(rkt);
                rkt.Initiate(i, powerupContainer, startingPosX);
                startingPosX += 114f;
            }
        }

        /// <summary>
        /// Compares by reference, so every arrow except chosenArrow is hidden and deactivated;
        /// passing null hides all five.
        /// </summary>
        public void HideArrows(RocketArrow chosenArrow) {
            foreach (var baseArrow in rocketArrow) {
                if (chosenArrow == baseArrow)
                    continue;

                baseArrow.Hide();
                baseArrow.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Can be called again: slots from the previous call are destroyed first. The first index i
        /// moves a slot down a row, and the second index j moves it right a column.
        /// </summary>
        public override void Initiate(int width, int height) {
            this.width = width;
            this.height = height;

            size = new Vector2(width, height);

            if (slotList != null) {
                foreach (var slot in slotList) {
                    Destroy(slot.gameObject);
                }
            }

            slotList = new SiriCarddSlot[width, height];
            missOnePatterns.Clear();

            sizeRectangle = GetComponent<RectTransform>();

            GameObject prefab = CommonAssetController.ME.GetAsset<GameObject>("CardSlot");

            //initPos
            Vector3 initialPos = new Vector3(-sizeRectangle.sizeDelta.x / 2 + initPos.x, sizeRectangle.sizeDelta.y / 2 - initPos.y, 0);

            //dauberPanel
            DauberPanel dauberPanel = View.MEE.getDauberPanel();
            // Restores the saved dauber choice, falling back to 1 when nothing is stored under
            // dauberKey.
            dauberPanel.ChangeDauberParticle(ZalrotorSingleton<ZalrotorLocalStorage>.ME.GetInt(dauberPanel.dauberKey, 1));

            powerUpPosition = new Dictionary<Vector3, Vector3>();

            for (int i = 0; i < this.width; i++) {
                for (int j = 0; j < this.height; j++) {

                    GameObject slotGO = Instantiate(prefab);
                    slotGO.transform.SetParent(slotsContainer.transform);
                    slotGO.transform.SetAsLastSibling();

                    slotList[i, j] = slotGO.AddComponent<SiriCarddSlot>();
                    // Reads the engine card's number at the same [i, j], so that array must cover
                    // width by height.
                    slotList[i, j].SetSlot(SiriGameEngine.ME.card.numbers[i, j]);

                    float posX, posY;
                    // For example, with a slot 100 wide, spacePos.x 3 and j = 2: posX =
                    // initialPos.x + 50 + 103 * 2 = initialPos.x + 256.
                    posX = initialPos.x + (slotGO.GetComponent<RectTransform>().rect.width / 2) + ((slotGO.GetComponent<RectTransform>().rect.width + spacePos.x) * j);
                    posY = initialPos.y - ((slotGO.GetComponent<RectTransform>().rect.height / 2) + ((slotGO.GetComponent<RectTransform>().rect.height + spacePos.y) * i));
                    slotGO.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(posX, posY, initialPos.z);
                    slotGO.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ONE;
                    slotGO.name = "slot_" + i + "_" + j;
                }
            }

            // The value grid starts at (-3.37, 2.19) and steps +0.65 per column and -0.6 per row.
            // The coordinate grid starts at (-284.8, 250) and moves down by sizeShell per row.
            float posXShell = -3.37f, posYShell = 2.19f;
            shellPositions = new Vector3[11, 11];

            float posXShellCoordenate = -284.8f, posYShellCoordenate = 250f;
            float halfSize = slotList[0, 0].gameObject.GetComponent<RectTransform>().sizeDelta.x / 2;

            float sizeShell = slotList[0, 0].gameObject.GetComponent<RectTransform>().sizeDelta.y / 2 + 1.5f;

            for (int i = 0; i < 11; i++) {
                for (int j = 0; j < 11; j++) {
                    shellPositions[i, j] = new Vector3(posXShellCoordenate, posYShellCoordenate);
                    powerUpPosition.Add(shellPositions[i, j], new Vector3(posXShell, posYShell, -14f));
                    // The column step grows by half a unit each column; with halfSize 50, x runs
                    // -284.8, -234.8, -184.3, -133.3 and so on.
                    posXShellCoordenate += halfSize + j / 2f;
                    posXShell += 0.65f;
                }

                posXShell = -3.37f;
                posYShell -= 0.6f;

                posYShellCoordenate -= sizeShell;
                posXShellCoordenate = -284.8f;
            }

        }

        /// <summary>
        /// Hides with preventReset true first, so onShellsPowerup survives and no power_off sound
        /// plays. Nothing is placed while the power-up controller is disabled. Each spot is mapped
        /// to a grid tuple and its icon is moved to shellPositions there; two spots mapping to the
        /// same tuple make Dictionary.Add throw.
        /// </summary>
        public override void InsertPowerUpSpots() {

            string log = " >>> InsertPowerUpSpots " + SiriPowerUpController.ME.spots.Count + " >>>: ";

            HidePowerUpSpots(true);

            if(!SiriPowerUpController.ME.enabled)
                return;

            shellInTuples = new Dictionary<BingoTuple, PowerUpTriggerIcon>();

            for (int i = 0; i < SiriPowerUpController.ME.spots.Count; i++) {

                spotMap = SiriPowerUpController.ME.mapSpot(SiriPowerUpController.ME.spots[i]);

                Utils.print((i + ":" + SiriPowerUpController.ME.spots.Count + " = " + spotMap));

                List<int> affectedSlots = SiriPowerUpController.ME.affectedSlotsBySpot(SiriPowerUpController.ME.spots[i]);
               
                log += "\nPosition: " + spotMap.first + " | " + spotMap.second;
                shellList[i].Enable();
                shellList[i].transform.localPosition = shellPositions[spotMap.first, spotMap.second];
                shellInTuples.Add(spotMap, shellList[i]);

                // The pulse animation plays only while onShellsPowerup is false, that is, on the
                // first insertion since a full hide; later insertions just reposition the icons.
                if (!onShellsPowerup)
                    shellList[i].Animation();
            }

            // Moves the electric effect from y 250 to -250 over 2 seconds with loop set to 4.
            // HideEletric is invoked by name after 2 seconds. The card also shakes for 1.5 seconds
            // with strength 4, vibrato 40 and randomness 90.
            if (SiriPowerUpController.ME.spots.Count > 0 && !onShellsPowerup) {
                onShellsPowerup = true;
                eletricAnim.gameObject.SetActive(true);
                eletricAnim.transform.DOKill();
                eletricAnim.Stop();
                eletricAnim.loop = 4;
                eletricAnim.transform.localPosition = new Vector3(0, 250, 0);
                eletricAnim.transform.DOLocalMoveY(-250, 2);
                eletricAnim.Play();
                Invoke(INVOKE_HIDE_ELETRIC, 2);
                transform.DOKill();
                transform.DOShakePosition(1.5f, 4f , 40, 90);
                ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("power_on"));
            }

        }

        private bool onShellsPowerup;
        private const string INVOKE_HIDE_ELETRIC = "HideEletric";
        private BingoTuple spotMap;

        public void HideSpot(BingoTuple number) {
            lastPUPActivePos = shellInTuples[number].transform.localPosition;
            shellInTuples[number].Disable();
        }

        /// <summary>
        /// With preventReset false, it clears onShellsPowerup, plays power_off and runs
        /// HideAnimation on each active icon; with true, the loop changes nothing.
        /// </summary>
        public override void HidePowerUpSpots(bool preventReset = false) {

            if(!preventReset) {
                onShellsPowerup = false;
                ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("power_off"));
            }

            if (shellList == null)
                return;

            foreach (var shell in shellList) {
                if (!shell.gameObject.activeSelf)
                    continue;
                if (!preventReset)
                    shell.HideAnimation();
            }
        }

        /// <summary>
        /// Activates all three pooled icons, including any that InsertPowerUpSpots did not place.
        /// </summary>
        public override void ShowPowerUpSpots() {
            if (shellList == null)
                return;

            foreach (var shell in shellList) {
                shell.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The pattern check runs first and may start prize animations. Then the dauber plays at
        /// the slot's grid position, a held extra is released for a matched non-power-up mark, and
        /// missing slots are updated. Only nonzero expectations overwrite a slot's payout label.
        /// Returns whether fresh full patterns were queued.
        /// </summary>
        public bool OnMarkSlot(SiriDraw draw, CarddSlot slot, bool isPowerup = false) {

            bool hasPattern = CheckPatternDispatch(draw, isPowerup);

            View.MEE.getDauberPanel().PlayMark(GetSlotPosition(slot));

            if (SiriRoundController.ME.onExtra && draw.matched && !isPowerup)
                SiriRoundController.ME.ReleaseHoldingExtra();

            AddAndRemoveMissingSlots(draw.produces, true);

            for (int i = 0; i < width; i++) {
                for (int j = 0; j < height; j++) {
                    if (draw.payoutExpectations[i, j] != 0) {
                        slotList[i, j].SetExpectedPayout(draw.payoutExpectations[i, j]);
                    }
                }
            }

            foreach (var _slot in slotList) {
                _slot.ResetAllTweens();
            }

            return hasPattern;
        }

        /// <summary>
        /// On a match, every slot carrying the drawn number becomes available. In extra mode the
        /// card bumps on every draw, matched or not.
        /// </summary>
        public override void OnDraw(Draw draw) {
            var siriDraw = (SiriDraw) draw;
            if (siriDraw.matched) {

                if (SiriRoundController.ME.onExtra)
                    SiriRoundController.ME.DisableBuyExtra(false);

                foreach (var slot in slotList) {
                    if (slot.number == siriDraw.number)
                        slot.SetAvailable();
                }
            }

            if (SiriRoundController.ME.onExtra)
                BumpCard();
        }

        #endregion Overrides
        #region Methods
        //return true if hasPattern prearmed
        public bool CheckPatternDispatch(SiriDraw draw, bool powerupMarked) {
            // A draw with no fresh patterns leaves the running payout and the queue untouched.
            int produceCount = draw.freshPatternsCount;
            if (produceCount == 0)
                return false;

            // The payout total accumulates across draws until CheckAndCallAnimas empties the queue
            // and resets it to 0.
            incrementalPayout += draw.incrementalPayout;
            countBingoFreshes = 0;

            // Only freshFull produces are queued; for example, two fresh full BINGO-group produces
            // make countBingoFreshes 2, which triggers the double-bingo sound below.
            foreach (var produce in draw.produces) {
                if (!produce.freshFull)
                    continue;
                animaPatterns.Enqueue(produce);
                if (produce.pattern.group == SiriPatternGroups.BINGO)
                    countBingoFreshes++;
            }

            if(animaPatterns.Count == 0)
                return false;

            // For a power-up mark the produces stay queued without any presentation;
            // postPowerUpCheckAndCallAnima starts them later.
            if(powerupMarked)
                return true;

            ZalrotorSingleton<SiriMascotController>.ME.PlayBingo();
            ZalrotorSingleton<SiriMascotController>.ME.LipSync();

            if (countBingoFreshes > 1)
                ZalrotorSingleton<SoundController>.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("patternDoubleBingo"), 0.2f);

            ZENMERIAHudServices.ME.clearTransientPayout();
            ZENMERIAHudServices.ME.startTransientPayout(0, incrementalPayout);
            CheckAndCallAnimas();

            return true;
        }

        /// <summary>
        /// Repeats the presentation tail of CheckPatternDispatch for produces queued during a
        /// power-up mark; returns false when nothing is queued.
        /// </summary>
        public bool postPowerUpCheckAndCallAnima() {
            if (animaPatterns.Count == 0)
               return false;

            ZalrotorSingleton<SiriMascotController>.ME.PlayBingo();
            ZalrotorSingleton<SiriMascotController>.ME.LipSync();

            if (countBingoFreshes > 1)
                ZalrotorSingleton<SoundController>.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("patternDoubleBingo"), 0.2f);

            ZENMERIAHudServices.ME.clearTransientPayout();
            ZENMERIAHudServices.ME.startTransientPayout(0, incrementalPayout);
            CheckAndCallAnimas();

            return true;
        }

        /// <summary>
        /// Each step either ends the chain, resetting the payout and notifying the round
        /// controller, or dequeues one produce into AnimaPattern. It tells AnimaPattern whether
        /// that produce was the last one and passes the current total.
        /// </summary>
        private void CheckAndCallAnimas() {
            if (animaPatterns.Count == 0) {
                incrementalPayout = 0;
                SiriRoundController.ME.OnPostAnimaAction();
                return;
            }

            StartCoroutine(AnimaPattern(animaPatterns.Dequeue(), animaPatterns.Count == 0, incrementalPayout));
        }

        private int incrementalPayout = 0;
        private int countBingoFreshes;

        private Action balloonsDispatch;
        private bool isJackpot;
        private int countSoundBingo;

        /// <summary>
        /// The parameter shadows the field, so the balloon lambda captures the total at the moment
        /// this produce starts. The balloon dispatcher is built only for the last produce, and it
        /// does nothing if the game is over when it runs. isJackpot is reset here, so it describes
        /// the latest produce.
        /// </summary>
        private IEnumerator AnimaPattern(PatternProduce produce, bool lastProduce, int incrementalPayout) {
            onPrize = true;
            balloonsDispatch = null;
            isJackpot = false;
            if (lastProduce) {
                balloonsDispatch = () => {
                    if(SiriGameEngine.ME.over)
                        return;
                    SiriView.ME.balloonContainer.CreateWave(incrementalPayout, BalloonContainer.wavesGroup[produce.pattern.group]);
                };
            }
            if (produce.pattern == SiriPatterns.EX ||
                produce.pattern == SiriPatterns.BOX ||
                produce.pattern == SiriPatterns.CROSS ||
                produce.pattern == SiriPatterns.JACKPOT) {

                // Clears this pattern's bit; for JACKPOT the mapped state is NONE, so nothing is
                // cleared.
                patternMissingState &= ~GetStateFromPattern(produce.pattern);

                // For each slot marked by the produce, the slot explodes and the pattern animation
                // and paytable activation run again, once per marked slot.
                for (int i = 0; i < width; i++) {
                    for (int j = height - 1; j >= 0; j--) {
                        if (produce.marks[i, j] == PatternState.Mark.Mark || produce.marks[i, j] == PatternState.Mark.FreshMark) {
                            cardPatterns.PlayAnimaPattern(produce.pattern.id);
                            slotList[i, j].State = SiriCardSlot.SLOT_STATE_EXPLODE;
                            SiriView.ME.paytable.GetPaytableCard(produce.pattern).Activate();
                            SiriView.ME.paytable.ClearMissing(produce.pattern);
                        }
                    }
                }

                if (produce.pattern == SiriPatterns.JACKPOT) isJackpot = true;

                // After a 0.5 second delay the mascot dips to y -6 in 0.3 seconds, snaps to (-4.5,
                // 3, -29), then rises to y 7 in 0.4 seconds. This branch does not continue the
                // queue; EndPatternAnima does.
                DOTween.Sequence()
                    .Append(DOTween.Sequence()
                        .Append(SiriView.ME.mascot.MascotGameObject.transform.DOLocalMoveY(-6, 0.3f).SetDelay(0.5f))
                        .Append(SiriView.ME.mascot.MascotGameObject.transform.DOLocalMove(new Vector3(-4.5f, 3, -29), 0)))
                    .Append(SiriView.ME.mascot.MascotGameObject.transform.DOLocalMoveY(7, 0.4f));

                SiriView.ME.mascot.PlaySpecificAnima("Prize2", SiriMascot.EYE_ANIMATE.Prize);

            } else {

                // countSoundBingo is only reset in Reset, so the sound escalates over a round: the
                // first bingo-group prize uses set 1, the second set 2, and every later one set 3.
                countSoundBingo++;

                AudioClip audioFx;
                float animaTime;
                if (countBingoFreshes < 2) {
                    if (countSoundBingo > 2) {
                        audioFx = SiriAssetController.ME.GetAsset<AudioClip>("prize_bingo3");
                        ZalrotorSingleton<SoundController>.ME.PlayFx(audioFx, 0.2f);
                        ZalrotorSingleton<SoundController>.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("prize_crab3"));
                    } else if (countSoundBingo > 1) {
                        audioFx = SiriAssetController.ME.GetAsset<AudioClip>("prize_bingo2");
                        ZalrotorSingleton<SoundController>.ME.PlayFx(audioFx, 0.2f);
                        ZalrotorSingleton<SoundController>.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("prize_crab2"));
                    } else {
                        audioFx = SiriAssetController.ME.GetAsset<AudioClip>("prize_bingo1");
                        ZalrotorSingleton<SoundController>.ME.PlayFx(audioFx, 0.2f);
                        ZalrotorSingleton<SoundController>.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("prize_crab1"));
                    }
                    // The wait lasts as long as the chosen bingo clip, or 1 second if the clip is
                    // missing.
                    animaTime = audioFx != null ? audioFx.length : 1;
                } else {
                    audioFx = SiriAssetController.ME.GetAsset<AudioClip>("patternDoubleBingo");
                    // With two or more fresh bingos the double-bingo clip already played in the
                    // dispatch; here only half its length is used as the wait.
                    animaTime = audioFx != null ? audioFx.length/2 : 1;
                }

                // Numbers the marked slots in row-major order: counting up from 0, except
                // DIAGONAL_2, which counts down from 4. A five-slot DIAGONAL_2 therefore gets 4,
                // 3, 2, 1, 0.
                int bingoIndex = produce.pattern == SiriPatterns.DIAGONAL_2 ? 4 : 0;

                //PATTERN ANIMA BINGO

                for (int i = 0; i < width; i++) {
                    for (int j = 0; j < height; j++) {
                        if (produce.marks[i, j] == PatternState.Mark.Mark || produce.marks[i, j] == PatternState.Mark.FreshMark) {
                            SetNewPatternMark(i, j, produce.pattern, bingoIndex, animaTime);

                            cardPatterns.PlayAnimaBingo();

                            bingoIndex = produce.pattern == SiriPatterns.DIAGONAL_2 ? bingoIndex - 1 : bingoIndex + 1;
                        }
                    }
                }

                // Balloons start right after the slot effects, and the next produce starts only
                // after animaTime.
                if (balloonsDispatch!= null) balloonsDispatch();

                yield return new WaitForSeconds(animaTime);
                CheckAndCallAnimas();
                yield break;
            }
        }

        /// <summary>
        /// Hides prizeAlpha and returns the mascot: up to y 2.5 in 0.3 seconds, a snap to (0, -6,
        /// 0), then a rise to y 0 in 0.3 seconds. When the sequence ends, a non-jackpot continues
        /// the queue, fires any balloon dispatcher and fades the music, choosing the hot track
        /// while a large-pattern flag remains. A jackpot ends the round after 1 second.
        /// </summary>
        public void EndPatternAnima() {
            prizeAlpha.SetActive(false);
            Sequence seq = DOTween.Sequence()
                .Append(DOTween.Sequence()
                    .Append(SiriView.ME.mascot.MascotGameObject.transform.DOLocalMoveY(2.5f, 0.3f))
                    .Append(SiriView.ME.mascot.MascotGameObject.transform.DOLocalMove(new Vector3(0, -6, 0), 0)))
                .Append(SiriView.ME.mascot.MascotGameObject.transform.DOLocalMoveY(0, 0.3f));


            seq.AppendCallback( () => {
                if (!isJackpot) {
                    CheckAndCallAnimas();
                    if (balloonsDispatch != null) balloonsDispatch();
                    ZalrotorSingleton<SoundController>.ME.FadeChangeMusic(patternMissingState != PatternMissingState.NONE
                        ? SiriAssetController.ME.GetAsset<AudioClip>("trilha_siri_game_hot_v2")
                        : SiriAssetController.ME.GetAsset<AudioClip>("trilha_siri_game"),
                        SiriRoundController.MUSIC_FADE_TIME, SiriRoundController.GAME_MUSIC_VOLUME, true);
                } else {
                    Invoke("JackpotEndRound", 1f);
                }

            });
        }

        /// <summary>
        /// Pairs with EnableSlots: it turns off both slot interaction and the world button on every
        /// slot.
        /// </summary>
        public void DisableSlots() {
            foreach (var slot in slotList) {
                slot.DisableInteraction();
                slot.GetComponent<ZalrotorButton>().IgnoreButtonOnWorld();
            }
        }

        public void EnableSlots() {
            foreach (var slot in slotList) {
                slot.EnableInteraction();
                slot.GetComponent<ZalrotorButton>().EnableButtonOnWorld();
            }
        }
        #endregion Methods
        /// <summary>
        /// Called by name through Invoke from EndPatternAnima.
        /// </summary>
        private void JackpotEndRound() => SiriRoundController.ME.EndRound();

        #region Extra info methods

        private const string INVOKE_DELAY_ENABLE_EXTRA = "InvokeDelayEnableExtra";

        /// <summary>
        /// Shows the blinking border, locks the slots and idles the mascot. After 0.8 seconds,
        /// InvokeDelayEnableExtra turns the whole card into a button that buys an extra ball.
        /// </summary>
        public override void EnableBuyExtra() {
            Utils.log("EnableBuyExtra in Card");
            OnBorderExtra();
            DisableSlots();
            SiriView.ME.mascot.PlayRandomIdleAnima();
            Invoke(INVOKE_DELAY_ENABLE_EXTRA, 0.8f);
        }

        private void InvokeDelayEnableExtra() {
            cardHit.AddClickEvent(SiriRoundController.ME.BuyExtraBall);
            cardHit.Enable(false, 0.8f);
        }

        /// <summary>
        /// Re-enables the slots and disables the card button; the border stays until HideBorder
        /// runs.
        /// </summary>
        public override void DisableBuyExtra() {
            EnableSlots();
            cardHit.Disable();
        }

        public override void OnBorderExtra() {
            cardBorder.SetSprite(SiriAssetController.ME.GetSprite("helpcard"));
            cardBorder.gameObject.SetActive(true);
            // BlinkBorder repeats every 3 seconds, starting after 3 seconds, until HideBorder
            // cancels it.
            InvokeRepeating("BlinkBorder", 3f, 3f);
        }
        #endregion ExtraBall

        #region PlayAnimations
        /// <summary>
        /// Lights the slot's bingo effect with its sequence index and duration, explodes it, and
        /// activates the pattern's paytable entry, clearing its missing state.
        /// </summary>
        private void SetNewPatternMark(int i, int j, Pattern p, int bingoIndex, float animaTime) {
            SiriCarddSlot slot = slotList[i, j];
            slot.TurnOnBingo(bingoIndex, animaTime);

            slot.State = SiriCardSlot.SLOT_STATE_EXPLODE;

            PlayMascotAnima(p);

            SiriView.ME.paytable.GetPaytableCard(p).Activate();
            SiriView.ME.paytable.ClearMissing(p);
        }

        /// <summary>
        /// Line, diagonal and column groups match by group and play Prize1; CROSS, BOX and EX match
        /// by id and play Prize2; JACKPOT plays Jackpot; any other pattern plays nothing.
        /// </summary>
        private void PlayMascotAnima(Pattern p) {
            
            if(p.group == SiriPatterns.LINE_1.group || p.group == SiriPatterns.DIAGONAL_1.group || p.group == SiriPatterns.COLUMN_1.group)
                ZalrotorSingleton<SiriMascotController>.ME.playAnima("Prize1");
            
            else if (p.id == SiriPatterns.CROSS.id || p.id == SiriPatterns.BOX.id || p.id == SiriPatterns.EX.id)
                ZalrotorSingleton<SiriMascotController>.ME.playAnima("Prize2");
            
            else if(p.id == SiriPatterns.JACKPOT.id)
                ZalrotorSingleton<SiriMascotController>.ME.playAnima("Jackpot");
        }
        #endregion PlayAnimations

        public override void HideBorder() {
            CancelInvoke("BlinkBorder");
            cardBorder.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns every slot to normal, enabled and clickable, with power-up marks and tweens
        /// cleared, and hides all five arrows.
        /// </summary>
        public override void Reset() {
            base.Reset();

            lastSlotUpdated = null;
            patternsInRound.Clear();

            HideBorder();

            missOnePatterns.Clear();
            countSoundBingo = 0;

            foreach (var slot in slotList) {
                slot.State = CarddSlot.SlotState.NORMAL;
                slot.EnableSlot();
                slot.text.currentText.enabled = true;
                slot.powerupMarked = false;
                slot.powerupForCheck = null;
                slot.ResetAllTweens();
                slot.GetComponent<ZalrotorButton>().EnableButtonOnWorld();
            }

            foreach (var arrow in rocketArrow) {
                arrow.arrowAnimation.gameObject.SetActive(false);
                arrow.particleArrow.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Example: a hit at (2, 0.1) gives y = (0.1 + 1.9) * 0.5 = 1 and x = -(2 * 0.5) = -1, so
        /// the card tilts to (1, -1, 0). A hit at (0.4, -1.9) rounds both to 0 and bumps instead.
        /// </summary>
        public override void HitCard(Vector3 slotPosition) {
            slotPosition.y += yCorrection;

            float y = slotPosition.y * angleHit;
            float x = slotPosition.x * angleHit * -1;

            transform.DOKill();

            if(Mathf.RoundToInt(y) == 0 && Mathf.RoundToInt(x) == 0)
                BumpCard();
            else
                transform.DOLocalRotate(new Vector3(y, x, 0), 0.2f).OnComplete(BackToInitialPosition);
        }

        /// <summary>
        /// Shrinks the card to 0.98 over 0.2 seconds, then restores it.
        /// </summary>
        public void BumpCard()
            => transform.DOScale(new Vector3(0.98f, 0.98f, 1f), 0.2f).OnComplete(BackToInitialPosition);

        /// <summary>
        /// Resets rotation and scale together over 0.2 seconds each.
        /// </summary>
        private void BackToInitialPosition() {
            transform.DOLocalRotate(Statics.VECTOR3_ZERO, 0.2f);
            transform.DOScale(Statics.VECTOR3_ONE, 0.2f);
        }


        /// <summary>
        /// Kills earlier fades, snaps to opaque, then starts alternating fades to 0 and 1 every
        /// 0.15 seconds, ending on a fade to opaque that finishes at 1.05 seconds.
        /// </summary>
        public void BlinkBorder() {
            cardBorder.image.DOKill();
            cardBorder.image.DOFade(1f, 0);
            cardBorder.image.DOFade(0, 0.3f);
            cardBorder.image.DOFade(1f, 0.3f).SetDelay(0.15f);
            cardBorder.image.DOFade(0, 0.3f).SetDelay(0.3f);
            cardBorder.image.DOFade(1f, 0.3f).SetDelay(0.45f);
            cardBorder.image.DOFade(0, 0.3f).SetDelay(0.6f);
            cardBorder.image.DOFade(1f, 0.3f).SetDelay(0.75f);
        }

        /// <summary>
        /// Arrow i shows only if i appears among the engine's available columns; for example,
        /// columns {0, 3} enable arrows 0 and 3. Each shown arrow's animation is restarted and
        /// paused at its start, and its button is enabled.
        /// </summary>
        public void OnRocketCollumnChoice() {
            if (SiriRoundController.ME.onExtra) {
                SiriRoundController.ME.DisableBuyExtra(false);
            }

            var availables = SiriGameEngine.ME.card.availableColumns();
            for(int i = 0; i < rocketArrow.Count; i++) {

                bool available = false;
                RocketArrow arrow = rocketArrow[i];
                foreach(int column in availables) {
                    if (column != i)
                        continue;
                    available = true;
                }

                if (!available)
                    continue;

                arrow.arrowAnimation.gameObject.SetActive(true);
                arrow.arrowAnimation.Stop();
                arrow.arrowAnimation.Play();
                arrow.arrowAnimation.Pause();
                arrow.particleArrow.gameObject.SetActive(true);
                arrow.bt.Enable(false, 0.8f);
            }

        }

        /// <summary>
        /// Linear search by Equals that returns (-1, -1) when the slot is not on this card.
        /// </summary>
        public BingoTuple GetSlotPosition(CarddSlot slot) {
            for (int i = 0; i < width; i++) {
                for (int j = 0; j < height; j++) {
                    if (slotList[i, j].Equals(slot))
                        return new BingoTuple(i, j);
                }
            }
            return new BingoTuple(-1, -1);
        }

        /// <summary>
        /// JACKPOT and any pattern outside the three large ones map to NONE.
        /// </summary>
        private PatternMissingState GetStateFromPattern(Pattern pattern) {
            if (pattern == SiriPatterns.JACKPOT)
                return PatternMissingState.NONE;
            if (pattern == SiriPatterns.CROSS)
                return PatternMissingState.CROSS;
            if (pattern == SiriPatterns.EX)
                return PatternMissingState.EX;
            if (pattern == SiriPatterns.BOX)
                return PatternMissingState.BOX;
                
            return PatternMissingState.NONE;
        }

        /// <summary>
        /// States combine as bits, so CROSS | BOX is 5; JACKPOT shares the value 0 with NONE and
        /// sets no bit.
        /// </summary>
        [Flags]
        public enum PatternMissingState {
            NONE = 0,
            CROSS = 1,
            EX = 2,
            BOX = 4,
            JACKPOT = 0,
        }
    }
}
