/*
 * Builds and animates a grid bingo card. Initiate creates one slot per card number and precomputes
 * positions for the power-up trigger icons; Awake pools those icons and InsertPowerUpSpots places
 * them. Each daub goes through OnMarkSlot, which hands the draw to CheckPatternDispatch. Fully
 * fresh patterns are queued in animaPatterns and played one at a time: CheckAndCallAnimas dequeues
 * the next one, either after an AnimaPattern wait or when EndPatternAnima is called. The payout
 * shown on the HUD accumulates in incrementalPayout across that chain and is zeroed only when the
 * queue drains, at which point the round controller takes over. Buy-extra mode turns slot input
 * off, blinks the border and makes the whole card a purchase button; Reset returns every slot to
 * unmarked between rounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.monkey.components.bonus.baloon;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.zenmeria.controllers;

namespace com.zalrotor.zenmeria.monkey.components.card {
    public class MonkeyCardd : com.zalrotor.zenmeria.components.card.Cardd<MonkeyCarddSlot> {
        #region CONSTS
        /// <summary>
        /// Static handle assigned in Awake so other code can reach the card as MonkeyCardd.ME; a
        /// later Awake overwrites it.
        /// </summary>
        public static MonkeyCardd ME;

        /// <summary>
        /// Awake fills this pool with three trigger icons. InsertPowerUpSpots uses entry i for spot
        /// i, so there can be at most three spots.
        /// </summary>
        private readonly List<PowerUpTriggerIcon> powerUpIconList = new List<PowerUpTriggerIcon>();
        /// <summary>
        /// Freshly completed patterns waiting to be animated. CheckPatternDispatch fills it and
        /// CheckAndCallAnimas takes one at a time.
        /// </summary>
        private readonly Queue<PatternProduce> animaPatterns = new Queue<PatternProduce>();
        //variables
        private RectTransform sizeRectangle;
        public Vector2 size;
        /// <summary>
        /// Offset of the first slot from the container's top-left corner. spacePos is the gap
        /// between neighbouring slots.
        /// </summary>
        private Vector2 initPos = new Vector2(25f, 35f);
        private Vector2 spacePos = new Vector2(3f, 3f);

        private Dictionary<int, List<BingoTuple>> missOnePatterns;
        /// <summary>
        /// Maps a spot's grid coordinates to the icon shown there. InsertPowerUpSpots rebuilds it
        /// and HideSpot reads it.
        /// </summary>
        private Dictionary<BingoTuple, PowerUpTriggerIcon> powerUpIconInTuples;
        /// <summary>
        /// An 11 by 11 table of local icon positions, indexed by the coordinates that mapSpot
        /// returns.
        /// </summary>
        public Vector3[,] powerUpIconPositions;
        /// <summary>
        /// Keyed by card number. Holds a position per slot on a separate grid that starts at
        /// (-2.72, 1.59) and steps 1.35 across and -1.2 down per row.
        /// </summary>
        public Dictionary<int, Vector3> powerUpPosition;
        public MonkeyCarddSlot lastSlotUpdated = null;

        /// <summary>
        /// Each bit records a special pattern that is still missing; EndPatternAnima picks the
        /// music by whether any bit remains. NONE and JACKPOT share the value 0, so JACKPOT sets or
        /// clears no bit.
        /// </summary>
        [Flags]
        public enum PatternMissingState {
			NONE 		= 0,
            FUJI 		= 1, 
            YING_YANG 	= 2,
            MONKEY 		= 4,
			JACKPOT		= 0
        }

        /// <summary>
        /// This class only clears bits, and it does so in AnimaPattern.
        /// </summary>
        public PatternMissingState patternMissingState = PatternMissingState.NONE;
		
		#endregion


		#region CONFIG

        private GameObject powerupContainer;
        /// <summary>
        /// The slot at grid (2,2), the only one created with the centre flag in SetSlot. Initiate
        /// must run before ChangeDauber or the centre-mark methods use it.
        /// </summary>
        private MonkeyCarddSlot centerSlot;
        /// <summary>
        /// Set in InsertPowerUpSpots and cleared only by HidePowerUpSpots without preventReset.
        /// Because of this the sweep, shake and icon pop-in play once per activation.
        /// </summary>
        private bool onItemPowerup;
		#endregion


		#region VARIABLES

        /// <summary>
        /// Backing array for slotList, indexed [row, column] as Initiate lays it out.
        /// </summary>
        private MonkeyCarddSlot[,] _monkeySlotList;

        public override MonkeyCarddSlot[,] slotList
        {
            get
            {
                return _monkeySlotList;
            }
            set
            {
                _monkeySlotList = value;
            }
        }

        /// <summary>
        /// HitCard adds this to a hit slot's y before computing the tilt. angleHit converts
        /// position into degrees of rotation.
        /// </summary>
        private readonly float yCorrection = 1.9f;
        private readonly float angleHit = 0.5f;
		#endregion

		#region START
		
		protected override void Awake() {
			base.Awake();
            ME = this;
            powerupContainer = transform.FindChild("Powerup").gameObject;;

            GameObject allPatterns = GameObject.Find("Card/CardPattern");
            // The pattern overlay is attached at run time to the object at path Card/CardPattern.
            // Find returns null if that object is absent, and the AddComponent call then fails.
            cardPatterns = allPatterns.AddComponent<MonkeyCardPatterns>();
            cardPatterns.Initiate(prizeAlpha);

            Resources.UnloadUnusedAssets();
            GC.Collect();
            
            GameObject powerUpIconAux = MonkeyAssetController.ME.GetAsset<GameObject>("PowerUpIcon");

            // Pools exactly three trigger icons. Each is parented under the card, scaled to 1 and
            // left hidden until InsertPowerUpSpots enables it.
            for (int i = 0; i < 3; i++)
            {
                GameObject _powerupIcon = Instantiate(powerUpIconAux);
                _powerupIcon.AddComponent<ZalrotorImage>().SetSprite(MonkeyAssetController.ME.GetSprite("cardtrigger"), true);
                powerUpIconList.Add(_powerupIcon.AddComponent<PowerUpTriggerIcon>());
                _powerupIcon.gameObject.transform.SetParent(transform);
                _powerupIcon.gameObject.transform.localScale = Statics.VECTOR3_ONE;
                _powerupIcon.SetActive(false);
            }
		}
		#endregion

		/// <summary>
		/// Rebuilds the card for a round and recomputes both position tables. Each cell gets a new
		/// slot whose number comes from MonkeyGameEngine.ME.card.numbers[x, y]. This must run
		/// before Reset, HitCard or any marking, because those read slotList and missOnePatterns.
		/// </summary>
		public override void Initiate(int width, int height) {
			this.width = width;
			this.height = height;
			size = new Vector2(width, height);

			// slotList is null on the first call. On later rounds the previous slot objects are
			// destroyed before the array is replaced.
			if (slotList != null) {
                //EXCLUI OS SLOTS E OS ITENS QUE FICARAM NO SLOTCONTAINER AO TROCAR DE RODADA
                foreach (var o in slotList) {
					CarddSlot thisObject = o;
                    Destroy(thisObject.gameObject);
                }
            }

            slotList = new MonkeyCarddSlot[width, height];

            if (missOnePatterns == null)
                missOnePatterns = new Dictionary<int, List<BingoTuple>>();
            else
                missOnePatterns.Clear();

            sizeRectangle = GetComponent<RectTransform>();

            GameObject slotGameObject = CommonAssetController.ME.GetAsset<GameObject>("CardSlot");

            // Starting point: half the container's width left and half its height up from its
            // centre, then moved inward by initPos.
            Vector3 pos = new Vector3(-sizeRectangle.sizeDelta.x / 2f + initPos.x, sizeRectangle.sizeDelta.y / 2f - initPos.y, 0f);

            //dauber
            DauberPanel _dauberPanel = View.MEE.getDauberPanel();
            _dauberPanel.ChangeDauberParticle(ZalrotorLocalStorage.ME.GetInt(_dauberPanel.dauberKey, 1));

            float xPos = -2.72f;
            float yPos = 1.59f;

            powerUpPosition = new Dictionary<int, Vector3>();
            for (int x = 0; x < width; x++) {

                for (int y = 0; y < height; y++) {
                    GameObject slotObj = Instantiate(slotGameObject);
                    slotObj.transform.SetParent(slotsContainer.transform);
                    slotObj.transform.SetAsLastSibling();

                    // Only (2,2) is flagged as the centre. The following powerUpPosition.Add
                    // throws on a repeated key, so the card's numbers must be distinct.
                    slotObj.AddComponent<MonkeyCarddSlot>().SetSlot(MonkeyGameEngine.ME.card.numbers[x, y], x == 2 && y == 2);

                    //Powerup stuff
                    powerUpPosition.Add(MonkeyGameEngine.ME.card.numbers[x, y], new Vector3(xPos, yPos, -14f));

                    // Column y drives x and row x drives y. Example: with slot width 60 and gap 3,
                    // column 2 lands at pos.x + 30 + 126 = pos.x + 156.
                    float posX = pos.x + slotObj.GetComponent<RectTransform>().rect.width / 2f + (slotObj.GetComponent<RectTransform>().rect.width + spacePos.x) * y;
                    float posY = pos.y - (slotObj.GetComponent<RectTransform>().rect.height / 2f + (slotObj.GetComponent<RectTransform>().rect.height + spacePos.y) * x);

                    slotObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(posX, posY, pos.z);
                    slotObj.transform.localScale = Statics.VECTOR3_ONE;
                    slotObj.name = "slot_" + x + "_" + y;
                    slotList[x, y] = slotObj.GetComponent<MonkeyCarddSlot>();

                    if (x == 2 && y == 2)
                        centerSlot = slotList[x, y];

                    // Steps one column to the right; the loop resets xPos and moves yPos down
                    // after each row.
                    xPos += 1.35f;
                }

                xPos = -2.72f;
                yPos -= 1.2f;
            }

            // Rebuilt on every Initiate from the size of slot (0,0), which is used as the size of
            // every slot.
            powerUpIconPositions = new Vector3[11, 11];

            float xPositioning = -284.8f;
            float yPositioning = 248f;

            float xSpace = slotList[0, 0].gameObject.GetComponent<RectTransform>().sizeDelta.x / 2f;
            float ySpace = slotList[0, 0].gameObject.GetComponent<RectTransform>().sizeDelta.y / 2f + 1.5f;

            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 11; j++)
                {
                    powerUpIconPositions[i, j] = new Vector3(xPositioning, yPositioning);

                    // Steps are half a slot width plus a growing j/2 term. Column j therefore sits
                    // at -284.8 + j*xSpace + j(j-1)/4, so column 10 lies 22.5 units further right
                    // than even spacing would put it.
                    xPositioning = xPositioning + xSpace + (j / 2f);
                }
                yPositioning = yPositioning - ySpace;
                xPositioning = -284.8f;
            }
        }

        private BingoTuple spotMap;
		/// <summary>
		/// Places one trigger icon per spot that MonkeyPowerUpController reports. When spots appear
		/// and no effect is active, it also plays the electric sweep, card shake and power_on
		/// sound. If the controller is disabled it returns before powerUpIconInTuples is rebuilt,
		/// so the previous map is kept.
		/// </summary>
		public override void InsertPowerUpSpots() {
            string msg = " >>> InsertPowerUpSpots " + MonkeyPowerUpController.ME.spots.Count + " >>>: ";

            HidePowerUpSpots(true);

            if (!MonkeyPowerUpController.ME.enabled)
                return;

            // A fresh map is built on each call; Add throws if two spots map to the same
            // coordinates.
            powerUpIconInTuples = new Dictionary<BingoTuple, PowerUpTriggerIcon>();
            for (int i = 0; i < MonkeyPowerUpController.ME.spots.Count; i++) {
                spotMap = MonkeyPowerUpController.ME.mapSpot(MonkeyPowerUpController.ME.spots[i]);
                List<int> affectedSlots = MonkeyPowerUpController.ME.affectedSlotsBySpot(MonkeyPowerUpController.ME.spots[i]);
                msg += "\nPosition: " + spotMap.first + " | " + spotMap.second;
                powerUpIconList[i].Enable();
                powerUpIconList[i].transform.localPosition = powerUpIconPositions[spotMap.first, spotMap.second];
                powerUpIconInTuples.Add(new BingoTuple(spotMap.first, spotMap.second), powerUpIconList[i]);

                // Icons pop in with their animation only on the call that also starts the electric
                // effect. Later calls just move them into place.
                if (!onItemPowerup)
                    powerUpIconList[i].Animation();
            }

            if (MonkeyPowerUpController.ME.spots.Count > 0 && !onItemPowerup) {
                onItemPowerup = true;
                eletricAnim.gameObject.SetActive(true);
                // Kills running tweens and restarts the sprite, so a re-trigger starts again from
                // y 250 and sweeps to -250 over 2 s with 4 loops.
                eletricAnim.transform.DOKill();
                eletricAnim.Stop();
                eletricAnim.loop = 4;
                eletricAnim.transform.localPosition = new Vector3(0f, 250f, 0f);
                eletricAnim.transform.DOLocalMoveY(-250f, 2f);
                eletricAnim.Play();
                // Called by string name, so the constant must match a method on this component; it
                // runs when the 2-second sweep ends.
                Invoke(INVOKE_HIDE_ELETRIC, 2f);
                transform.DOKill();
                transform.DOShakePosition(1.5f, 4f, 40, 90f);
                SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("power_on"));
            }

        }

		private const string INVOKE_HIDE_ELETRIC = "HideEletric";

        /// <summary>
        /// The key must be in the map or the indexer throws. The map is null until
        /// InsertPowerUpSpots has run with the controller enabled.
        /// </summary>
        public void HideSpot(BingoTuple number) {
            powerUpIconInTuples[number].gameObject.SetActive(false);
        }

        public void CheckAvailablePowerUp() {
        }

        /// <summary>
        /// Only a call with preventReset false ends the active state, plays power_off and starts
        /// the hide animation on visible icons. With true, the loop skips every icon.
        /// </summary>
        public override void HidePowerUpSpots(bool preventReset = false)
        {
            if (!preventReset)
            {
                onItemPowerup = false;
                SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("power_off"));
            }

            foreach (PowerUpTriggerIcon i in powerUpIconList)
            {
                if (i.gameObject.activeSelf && !preventReset)
                    i.HideAnimation();
            }
        }

        /// <summary>
        /// Restores an opaque white tint on all three icons, whether they are visible or not.
        /// </summary>
        public override void ShowPowerUpSpots()
        {
            foreach (PowerUpTriggerIcon i in powerUpIconList)
                i.GetComponent<Image>().color = ColorUtils.ColorHEX(0xffffff, 1f);
        }

        /// <summary>
        /// Handles a slot being daubed. Pattern queuing runs first so its result can be returned.
        /// Then the dauber effect plays at the slot's grid coordinates, a held extra ball is
        /// released on a real match, missing-slot bookkeeping updates, and each slot with a
        /// non-zero expected payout shows it. Returns true when patterns were queued.
        /// </summary>
        public bool OnMarkSlot(MonkeyDraw draw, MonkeyCarddSlot slot, bool isPowerup = false)
        {
			bool dispatchPatterns = CheckPatternDispatch(draw, isPowerup);

            View.MEE.getDauberPanel().PlayMark(GetSlotPosition(slot));

            if (MonkeyRoundController.ME.onExtra && draw.matched && !isPowerup)
                MonkeyRoundController.ME.ReleaseHoldingExtra();

            AddAndRemoveMissingSlots(draw.produces, true);

            for (int x = 0; x < width; x++) {
                for (int y = 0; y < height; y++) {
                    if (draw.payoutExpectations[x, y] != 0)
                        slotList[x, y].SetExpectedPayout(draw.payoutExpectations[x, y]);
                }
            }

            foreach (MonkeyCarddSlot o in slotList) {
                MonkeyCarddSlot thisObject = o;
                thisObject.ResetAllTweens();
            }

            return dispatchPatterns;
        }

		/// <summary>
		/// On a matching draw, only the first slot that carries the number becomes available to
		/// mark. During extra-ball play the card bumps on every draw, whether it matched or not.
		/// </summary>
		public override void OnDraw(Draw draw) {
			if (draw.matched) {
				if (MonkeyRoundController.ME.onExtra)
                    MonkeyRoundController.ME.DisableBuyExtra(false);

			    foreach (MonkeyCarddSlot o in slotList) {
			        MonkeyCarddSlot thisObject = o;
			        if (thisObject.number == draw.number) {
			            thisObject.SetAvailable();
			            break;
			        }
			    }
			}

            if (MonkeyRoundController.ME.onExtra)
                BumpCard();
        }

		public override void ChangeDauber(int dauberIndex, int textColor, int textMarkedColor) {
            base.ChangeDauber(dauberIndex, textColor, textMarkedColor);

            centerSlot.ApplyCenterConfig();
        }

        public void ResetEnergySlot() { //Prevent any slot keep an energy_mutant when a new draw starts!
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                    slotList[i, j].DisablePowerupEnergy();
            }
        }

        public void ShowCenterMarked() {
            centerSlot.ShowCenterMarked();
        }

        public void HideCenterMarked() {
            centerSlot.HideCenterMarked();
        }

		#region CHECK MISSING

        #endregion


        #region ANIMA PATTERNS
        /// <summary>
        /// Running total the HUD counts up to for the current chain of animations.
        /// CheckPatternDispatch adds to it per draw, and it is zeroed only when the queue runs
        /// empty.
        /// </summary>
        private int incrementalPayout = 0;
        /// <summary>
        /// Number of fresh BINGO-group patterns in the latest dispatched draw. At 2 or more, the
        /// double-bingo sound plays and AnimaPattern halves its wait.
        /// </summary>
        private int countBingoFreshes = 0;

        /// <summary>
        /// Queues the draw's fully fresh patterns. Unless the mark came from a power-up, it then
        /// starts the chain, with the HUD counting from 0 to the accumulated payout. Example: if 50
        /// is still in the total and this draw adds 30 before the queue empties, the HUD counts to
        /// 80. For a power-up mark it returns true and leaves the patterns queued for
        /// postPowerUpCheckAndCallAnima.
        /// </summary>
        public bool CheckPatternDispatch(MonkeyDraw draw, bool powerupMarked)
        {
            int numMatches = draw.freshPatternsCount;

			// A draw with no fresh patterns leaves both the payout total and countBingoFreshes
			// untouched.
			if (numMatches == 0)
                return false;

			incrementalPayout += draw.incrementalPayout;
            countBingoFreshes = 0;
            foreach (PatternProduce o in draw.produces) {
                PatternProduce thisObject = o;
                if (!thisObject.freshFull) continue;
                
                animaPatterns.Enqueue(thisObject);

                if (thisObject.pattern.group == MonkeyPatternGroups.BINGO)
                    countBingoFreshes++;
            }

            // The count includes patterns still queued from earlier draws, so false means nothing
            // at all is waiting. The payout added above stays in the total.
            if (animaPatterns.Count == 0)
                return false;

			if (powerupMarked)
				return true;

            if (countBingoFreshes > 1)
                SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("double_Bingo"), 0.2f);

            ZENMERIAHudServices.ME.clearTransientPayout();
            ZENMERIAHudServices.ME.startTransientPayout(0, incrementalPayout);

            CheckAndCallAnimas();
            return true;
        }

        /// <summary>
        /// Same start sequence as CheckPatternDispatch, but it queues nothing and reuses
        /// countBingoFreshes from the last dispatched draw. Returns false when the queue is empty.
        /// </summary>
        public bool postPowerUpCheckAndCallAnima() {
            if (animaPatterns.Count == 0)
                return false;
            
            if (countBingoFreshes > 1)
                SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("double_Bingo"), 0.2f);

            ZENMERIAHudServices.ME.clearTransientPayout();
            ZENMERIAHudServices.ME.startTransientPayout(0, incrementalPayout);

            CheckAndCallAnimas();

            return true;
        }

        /// <summary>
        /// Advances the chain by one pattern. With the queue empty it closes the chain: zeroes the
        /// payout, shows the energy power-up again if it was hidden, and hands control back to the
        /// round controller. Otherwise it starts AnimaPattern for the next entry and tells it
        /// whether it is the last, so only the last one prepares the balloon wave.
        /// </summary>
        private void CheckAndCallAnimas() {
            if (animaPatterns.Count == 0)
            {
                incrementalPayout = 0;

                if (MonkeyView.ME.powerupComp.onEnergyPowerup)
                    MonkeyView.ME.powerupComp.ShowEnergyAfterPatternAnim();

                MonkeyRoundController.ME.OnPostAnimaAction();
            }
            else
                StartCoroutine(AnimaPattern(animaPatterns.Dequeue(), animaPatterns.Count == 0, incrementalPayout));
        }

        private int countSoundBingo = 0;
        private Action balloonsDispatch = null;
        private bool isJackpot = false;

        /// <summary>
        /// Animates one completed pattern. FUJI, YING_YANG, MONKEY, JACKPOT and CORNERS mark their
        /// slots and light the paytable without waiting, and the chain continues only when
        /// EndPatternAnima is called. All other patterns light slots with a bingo index, dispatch
        /// balloons, wait animaTime and then advance by themselves.
        /// </summary>
        private IEnumerator AnimaPattern(PatternProduce produce, bool lastProduce, int incrementalPayout) {
            // Energy is hidden only when the pattern covers the centre cell. CheckAndCallAnimas
            // shows it again once the queue drains.
            if (MonkeyView.ME.powerupComp.onEnergyPowerup && produce.pattern.geoMatches[2, 2])
                MonkeyView.ME.powerupComp.HideEnergyForPatternAnim();
            
            #region CREATE BALLOONS
            balloonsDispatch = null;
            isJackpot = false;
            if (lastProduce) {
                // The lambda captures this pattern and this payout total. If the game is over when
                // it runs, it does nothing; otherwise the wave follows the pattern's group.
                balloonsDispatch = () => {
                    if (MonkeyGameEngine.ME.over) return;
                    MonkeyView.ME.balloonContainer.CreateWave(incrementalPayout, BalloonContainer.wavesGroup[produce.pattern.@group]);
                };
            }
            #endregion

            if (produce.pattern == MonkeyPatterns.FUJI || produce.pattern == MonkeyPatterns.YING_YANG || produce.pattern == MonkeyPatterns.MONKEY || 
                	produce.pattern == MonkeyPatterns.JACKPOT) { //PATTERNS QUE NÃO TEM O SLOT CENTRAL INVOLVIDO
					// Clears this pattern's missing bit. For JACKPOT, GetStateFromPattern returns
					// NONE, so the state stays unchanged.
					patternMissingState &= ~(GetStateFromPattern(produce.pattern));
                    for (int i =0; i < width; i++ ) {
                        for (int j = height - 1; j >= 0; j-- ) {
                            // The overlay animation and paytable calls repeat for every newly
                            // marked slot, not once per pattern.
                            if (produce.marks[i, j] == PatternState.Mark.JustMarked
                                || produce.marks[i, j] == PatternState.Mark.MarkedByPowerUp) {
                                cardPatterns.PlayAnimaPattern(produce.pattern.id);
                                this.slotList[i, j].State = CarddSlot.SlotState.NumberMarked;
                                MonkeyView.ME.paytable.GetPaytableCard(produce.pattern).Activate();
                                MonkeyView.ME.paytable.ClearMissing(produce.pattern);
                            }

                            // FUJI also forces the centre slot to marked, whether or not it was
                            // newly marked.
                            if (produce.pattern == MonkeyPatterns.FUJI && i == 2 && j == 2) {
                                this.slotList[i, j].State = CarddSlot.SlotState.NumberMarked;
                            }
                        }
                    }

                    // Makes EndPatternAnima end the round instead of continuing the chain.
                    if (produce.pattern == MonkeyPatterns.JACKPOT)
                        isJackpot = true;

            } else if (produce.pattern == MonkeyPatterns.CORNERS) { // PATTERNS QUE NÃO APARECE NO NUMERO DO CENTRO                
               for (int i =0; i < width; i++ ) {
                        for (int j = height - 1; j >= 0; j--) {
                            if (produce.marks[i, j] == PatternState.Mark.JustMarked
                                || produce.marks[i, j] == PatternState.Mark.MarkedByPowerUp) {
                                cardPatterns.PlayAnimaPattern(produce.pattern.id);
                                this.slotList[i, j].State = CarddSlot.SlotState.NumberMarked;
                                MonkeyView.ME.paytable.GetPaytableCard(produce.pattern).Activate();
                                MonkeyView.ME.paytable.ClearMissing(produce.pattern);
                            }
                        }
               }
            } else { //SERIE SINGLE/DOUBLE WAY, SINGLE/DOUBLE BINGO

                AudioClip audioFx = null;
                // Counts bingo-branch patterns since the last Reset and drives the escalating
                // prize sound.
                countSoundBingo++;

                #region SOUND BINGO
                float animaTime;

                // With one fresh bingo, the first pattern plays prize_bingo1 with the Firstbingo
                // mascot clip, the second plays prize_bingo2, and the third onward play
                // prize_bingo3. If countBingoFreshes is 0 on the first one, no clip is chosen and
                // animaTime falls back to 1 s.
                if (countBingoFreshes < 2) {
                    if (countSoundBingo > 2) {
                        audioFx = MonkeyAssetController.ME.GetAsset<AudioClip>("prize_bingo3");
                        SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("prize_bingo3"), 0.2f);
                        MonkeyView.ME.mascot.PlayAnima("Bingo");
                    } else if (countSoundBingo > 1) {
                        audioFx = MonkeyAssetController.ME.GetAsset<AudioClip>("prize_bingo2");
                        SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("prize_bingo2"), 0.2f);
                        MonkeyView.ME.mascot.PlayAnima("Bingo");
                    } else if (countBingoFreshes == 1) {
                        audioFx = MonkeyAssetController.ME.GetAsset<AudioClip>("prize_bingo1");
                        SoundController.ME.PlayFx( MonkeyAssetController.ME.GetAsset<AudioClip>("prize_bingo1"), 0.2f);
                        MonkeyView.ME.mascot.PlayAnima("Firstbingo");
                    }

                    animaTime = audioFx != null ? audioFx.length : 1f;
                } else {
                    // double_Bingo was already played in the dispatch step. Here it only sets the
                    // wait to half its length.
                    audioFx = MonkeyAssetController.ME.GetAsset<AudioClip>("double_Bingo");
                    animaTime = audioFx != null ? audioFx.length / 2 : 1f;
                }
                #endregion

                // Slots are visited row by row. For DIAGONAL_2 the index counts down from 4;
                // otherwise it counts up from 0. Example with two newly marked slots before (2,2)
                // and two after: DIAGONAL_1, LINE_3 or COLUMN_3 give 0, 1, 3, 4, and DIAGONAL_2
                // gives 4, 3, 1, 0, leaving 2 for the centre call below. Other patterns get no
                // skip at (2,2).
                int bingoIndex = produce.pattern == MonkeyPatterns.DIAGONAL_2 ? 4 : 0; //Esse cara ta ao contrario né, a diagonal invertida que o bingo 4 ta marcado primeiro e 0 por ultimo.
                for (int i =0; i < width; i++ ) {
                    for (int j = 0; j < height; j++ ) {
                        if (produce.marks[i, j] == PatternState.Mark.JustMarked 
						    || produce.marks[i, j] == PatternState.Mark.MarkedByPowerUp) {
                            SetNewPatternMark(i, j, produce.pattern, bingoIndex, animaTime);
                            cardPatterns.PlayAnimaBingo();

                            bingoIndex = produce.pattern == MonkeyPatterns.DIAGONAL_2 ? bingoIndex - 1 : bingoIndex + 1;
                        }

                        if (i == 2 && j == 2) {
                            if (produce.pattern == MonkeyPatterns.DIAGONAL_2) //POR ALGUM MOTIVO AQUI ELE ACHA QUE O 2 FICA 2 2
                                bingoIndex--;
                            if (produce.pattern == MonkeyPatterns.DIAGONAL_1 || produce.pattern == MonkeyPatterns.LINE_3 || produce.pattern == MonkeyPatterns.COLUMN_3) { //LOGO EU INTERPRETEI COMOS SE EU ENXERGASSE A MATRIZ DE CABECA
                                bingoIndex++; // PRA BAIXO ELE TAVA PEGANDO O NUMERO INVERTIDO E ESSA SI, AI PEQUEI INTERPRETANDO 
                            }
                        }
                    }
                }

                // When the pattern covers the centre cell, that cell is set last with index 2,
                // whatever its mark state.
                if (produce.pattern.geoMatches[2, 2])
                {
                    SetNewPatternMark(2, 2, produce.pattern, 2, animaTime);
                }

                #region CREATE BALLOONS
                DispatchBalloons();
                #endregion
				
                // Holds the chain for the sound's length before advancing. The special-pattern
                // branches above have no such wait.
                yield return new WaitForSeconds(animaTime);
                CheckAndCallAnimas();
            }

        }

        /// <summary>
        /// Closes a pattern's animation and hides the prize overlay. Normally it continues the
        /// chain and fades to the run track while any missing bit remains, or to the cool track
        /// otherwise. After a jackpot it leaves the queue alone and ends the round one second
        /// later.
        /// </summary>
        public void EndPatternAnima() {
            
            prizeAlpha.SetActive(false);

            if (!isJackpot) {
                CheckAndCallAnimas();
                SoundController.ME.FadeChangeMusic((patternMissingState != PatternMissingState.NONE) ? MonkeyAssetController.ME.GetAsset<AudioClip>("Trilha_Macaco_run") : MonkeyAssetController.ME.GetAsset<AudioClip>("Trilha_Macaco_cool"), MonkeyRoundController.MUSIC_FADE_TIME, MonkeyRoundController.GAME_MUSIC_VOLUME, true);
            } else {
                Invoke("JackpotEndRound", 1f);
            }
            
        }

        /// <summary>
        /// Runs the wave prepared for the last pattern of a chain. For earlier patterns
        /// AnimaPattern left the action null, so nothing happens.
        /// </summary>
        public void DispatchBalloons() {
            if (balloonsDispatch == null) return;
            balloonsDispatch();
        }

        private void JackpotEndRound()
        {
            MonkeyRoundController.ME.EndRound();
        }

        #endregion


        #region BUY EXTRA

        /// <summary>
        /// Switches the card into buy-extra mode: the border blinks and slot input is turned off.
        /// After 0.8 s, a click anywhere on the card calls BuyExtraBall. The delay uses the
        /// method's name as a string, so INVOKE_DELAY_ENABLE_EXTRA must match it.
        /// </summary>
        public override void EnableBuyExtra() {
            Utils.print("EnableBuyExtra in Card");
            OnBorderExtra();
            DisableSlots();
            MonkeyView.ME.mascot.PlayRandomIdleAnima();
            Invoke(INVOKE_DELAY_ENABLE_EXTRA, 0.8f);
        }

        private const string INVOKE_DELAY_ENABLE_EXTRA = "InvokeDelayEnableExtra";
        private void InvokeDelayEnableExtra() {
            cardHit.AddClickEvent(MonkeyRoundController.ME.BuyExtraBall);
            cardHit.Enable(false, 0.8f);
        }

        public void DisableSlots() {
            foreach (MonkeyCarddSlot mcs in slotList) {
                mcs.DisableInteraction();
                mcs.GetComponent<ZalrotorButton>().IgnoreButtonOnWorld();
            }
        }

        /// <summary>
        /// Reverses DisableSlots on every slot and removes the card-wide click area.
        /// </summary>
        public override void DisableBuyExtra() {
            Utils.log("DisableBuyExtra");
            foreach (MonkeyCarddSlot mcs in slotList) {
                mcs.EnableSlot();
                mcs.GetComponent<ZalrotorButton>().EnableButtonOnWorld();
            }

            cardHit.Disable();
        }

        /// <summary>
        /// CancelInvoke before InvokeRepeating stops repeated calls from stacking several 3-second
        /// blink loops. HideBorder cancels the loop.
        /// </summary>
        public override void OnBorderExtra() {
            cardBorder.SetSprite(MonkeyAssetController.ME.GetSprite("helpcard"), true);
            cardBorder.gameObject.SetActive(true);
            CancelInvoke("BlinkBorder");
            InvokeRepeating("BlinkBorder", 3f, 3f);
        }

        #endregion

        #region AUXS

        /// <summary>
        /// Lights the slot's bingo effect at position bingoIndex for animaTime seconds and marks
        /// it. It also activates the pattern's paytable entry and clears its missing state, once
        /// per slot.
        /// </summary>
        private void SetNewPatternMark(int i, int j, Pattern p, int bingoIndex, float animaTime) {
            MonkeyCarddSlot mcs = slotList[i, j];
            mcs.TurnOnBingo(bingoIndex, animaTime);
            mcs.State = CarddSlot.SlotState.NumberMarked;
            MonkeyView.ME.paytable.GetPaytableCard(p).Activate();
            MonkeyView.ME.paytable.ClearMissing(p);
        }
        
        public override void HideBorder() {
            CancelInvoke("BlinkBorder");
            cardBorder.gameObject.SetActive(false);
        }

        #endregion

        #region RESULT

        /// <summary>
        /// Returns every slot to unmarked and interactive, and clears the per-round state for the
        /// next round. Initiate must run first, since it creates missOnePatterns and slotList.
        /// </summary>
        public override void Reset() {
            base.Reset();

			lastSlotUpdated = null;
			
            HideBorder();
            missOnePatterns.Clear();

            countSoundBingo = 0;

            foreach (MonkeyCarddSlot mcs in slotList) {
                mcs.State = CarddSlot.SlotState.NumberUnmarked;
                mcs.EnableSlot();
                mcs.text.currentText.enabled = true;
                mcs.powerupMarked = false;
                mcs.powerupForCheck = null;
                mcs.ResetAllTweens();
                mcs.GetComponent<ZalrotorButton>().EnableButtonOnWorld();
            }
        }

        #endregion

        #region HIT CARD 

        /// <summary>
        /// Tilts the card toward the hit point. Example: a slot at (2, -1.9) becomes y 0, giving a
        /// tilt of (0, -1). A slot at (0.8, -1.9) gives -0.4, which rounds to 0 on both axes, so
        /// the card bumps instead.
        /// </summary>
        public override void HitCard(Vector3 slotPosition) {
            slotPosition.y += yCorrection;
            float xRotationAxis = slotPosition.y*angleHit;
            float yRotationAxis =  slotPosition.x*angleHit*-1f;
            transform.DOKill();
			
            if ( Mathf.RoundToInt(xRotationAxis) == 0 && Mathf.RoundToInt(yRotationAxis) == 0 ) {
                BumpCard();
                return;
            }

            transform.DOLocalRotate(new Vector3(xRotationAxis, yRotationAxis, 0f), 0.2f).OnComplete(BackToInitialPosition);
        }

        /// <summary>
        /// Shrinks the card to 98% over 0.2 s and springs back. Unlike HitCard, it does not kill
        /// running tweens first, so it can overlap a tilt.
        /// </summary>
        public void BumpCard() {
            transform.DOScale(new Vector3(0.98f, 0.98f, 1f), 0.2f).OnComplete(BackToInitialPosition);
        }

        /// <summary>
        /// Rotation and scale tweens run together, both over 0.2 s.
        /// </summary>
        private void BackToInitialPosition() {
            transform.DOLocalRotate(Statics.VECTOR3_ZERO, 0.2f);
            transform.DOScale(Statics.VECTOR3_ONE, 0.2f);
        }

        #endregion

        #region BLINK BORDER

        /// <summary>
        /// Snaps the border opaque, then starts fades 0.15 s apart with alternating targets over
        /// about 1 s. DOKill first keeps each 3-second repeat from piling onto the previous one's
        /// tweens.
        /// </summary>
        public void BlinkBorder() {
            cardBorder.image.DOKill();
            cardBorder.image.DOFade(1f, 0f);
            cardBorder.image.DOFade(0f, 0.3f);
            cardBorder.image.DOFade(1f, 0.3f).SetDelay(0.15f);
            cardBorder.image.DOFade(0f, 0.3f).SetDelay(0.3f);
            cardBorder.image.DOFade(1f, 0.3f).SetDelay(0.45f);
            cardBorder.image.DOFade(0f, 0.3f).SetDelay(0.6f);
            cardBorder.image.DOFade(1f, 0.3f).SetDelay(0.75f);
        }

        #endregion

		#region FIND
        /// <summary>
        /// Linear search over the grid using Equals. A slot not on this card yields (-1, -1), which
        /// OnMarkSlot passes on to PlayMark unchanged.
        /// </summary>
        public BingoTuple GetSlotPosition(MonkeyCarddSlot slot) {
            for (int i = 0; i < width; i++ ) {
                for (int j = 0; j < height; j++ ) {
                    if (this.slotList[i, j].Equals(slot))
                        return new BingoTuple(i, j);
                }
            } 

            return new BingoTuple(-1, -1);
        }

        /// <summary>
        /// Maps the three special patterns to their bits. JACKPOT and every other pattern map to
        /// NONE, so clearing with the result leaves the state as it was.
        /// </summary>
        private PatternMissingState GetStateFromPattern(Pattern pattern) {
            if (pattern == MonkeyPatterns.JACKPOT)
                return PatternMissingState.NONE;
            else if (pattern == MonkeyPatterns.FUJI)
                return PatternMissingState.FUJI;
            else if (pattern == MonkeyPatterns.MONKEY)
                return PatternMissingState.MONKEY;
            else if (pattern == MonkeyPatterns.YING_YANG)
                return PatternMissingState.YING_YANG;
            return PatternMissingState.NONE;
        }
		#endregion
    }
}
