/*
 * Builds and runs a grid card of numbered slots for a draw-based game. Initiate lays out slots
 * from BatGameEngine.ME.card.numbers and precomputes two position tables: one for numbers and one
 * for power-up icons on an 11 x 11 grid. Awake must run first, since it creates the six reusable
 * icons that InsertPowerUpSpots places by spot index. Each marked draw goes through OnMarkSlot and
 * CheckPatternDispatch, which queue freshly completed patterns in animaPatterns and add to
 * incrementalPayout. CheckAndCallAnimas and the AnimaPattern coroutine then play that queue one
 * pattern at a time and call BatRoundController.ME.OnPostAnimaAction once it is empty.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using com.zalrotor.airong.ds.d2;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.pb.dummies;
using com.zalrotor.zenmeria.bat.components.bonus.baloon;
using com.zalrotor.zenmeria.bat.control;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.game;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.server.engine;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.ds;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.server.service.enums;
using DG.Tweening;

namespace com.zalrotor.zenmeria.bat.components.card {

    public class BatCardd : Cardd<BatCarddSlot> {

        /// <summary>
        /// Set in Awake to the instance that woke last; other code that reaches the card through
        /// this field sees that instance.
        /// </summary>
        public static BatCardd ME;

        RectTransform sizeRectangle;
        /// <summary>
        /// Offset from the RectTransform's top-left corner to the top-left slot edge, subtracted on
        /// y because UI y grows upward.
        /// </summary>
        readonly Vector2 initPos = new Vector2(25f, 35f); // Inicial position for the top left slot
        /// <summary>
        /// Added to each slot's width (x) or height (y) per column or row step in Initiate.
        /// </summary>
        readonly Vector2 spacePos = new Vector2(3f, 3f); // Separation distance between slots
        /// <summary>
        /// Holds exactly the six icons built in Awake; spot i in BatPowerUpController.ME.spots is
        /// always shown with icon i.
        /// </summary>
        readonly List<PowerUpTriggerIcon> powerUpIconList = new List<PowerUpTriggerIcon>(); // List of all powerup icons
        /// <summary>
        /// Exposed read-only through patternsProduced and emptied in Reset.
        /// </summary>
        readonly List<PatternProduce> patternsInRound = new List<PatternProduce> ();

        public override BatCarddSlot[,] slotList { get; set; }
        /// <summary>
        /// Created on the first Initiate, cleared on later ones and in Reset, so Reset needs
        /// Initiate to have run.
        /// </summary>
        Dictionary<int, List<BingoTuple>> missOnePatterns = null; // List that holds miss 1 number in some patterns
        public Vector2 size;

        const string INVOKE_HIDE_ELETRIC = "HideEletric"; // Constant with name of the function to remove eletric

        /// <summary>
        /// Keys are (row, column) pairs from mapSpot. InsertPowerUpSpots rebuilds it,
        /// InsertPowerUpMushroomSpots and HideSpotImmediate add to it, and HideSpot reads it.
        /// </summary>
        Dictionary<BingoTuple, PowerUpTriggerIcon> powerUpIconInTuples; // Dictionart that holds the position os a powerup inside a tuple from 0 0 to 11 - 1
        /// <summary>
        /// Summed from draw.incrementalPayout on every dispatch that has fresh patterns. It feeds
        /// the HUD transient payout and the balloon wave, and goes back to 0 only when the
        /// animation queue runs empty.
        /// </summary>
        int incrementalPayout = 0;
        /// <summary>
        /// Scratch value overwritten on every spot lookup; it carries no meaning between calls.
        /// </summary>
        BingoTuple spotMap;
        /// <summary>
        /// Recounted on each CheckPatternDispatch call. It counts the fresh full produces in the
        /// four bingo groups and is added to countBingoAnima once per animated pattern.
        /// </summary>
        int countBingoFreshes;
        /// <summary>
        /// Keeps growing across the round until Reset. It picks the mascot animation, the slot
        /// animation time and the wait between patterns.
        /// </summary>
        public int countBingoAnima;
        /// <summary>
        /// First-in, first-out queue of fresh full produces. Patterns are animated in the order the
        /// draw reported them.
        /// </summary>
        readonly Queue<PatternProduce> animaPatterns = new Queue<PatternProduce>();
        /// <summary>
        /// Non-null only while the last produce of a batch is being animated, so the balloon wave
        /// fires for the final pattern alone.
        /// </summary>
        Action balloonsDispatch = null;
        bool isJackpot;

        /// <summary>
        /// Counts animated patterns since Reset and picks the prize sound from Prize1 to Prize4.
        /// </summary>
        int countSoundBingo;

        /// <summary>
        /// Added to the hit position's y before tilting, so a hit at y = -1.9 tilts nothing on the
        /// x axis.
        /// </summary>
        readonly float yCorrection = 1.9f; //Correct distance y in not centered card
        /// <summary>
        /// Degrees of tilt per unit of hit offset; an offset of 2 gives 1 degree.
        /// </summary>
        readonly float angleHit = 0.5f; //Angle distance for card rotation

        /// <summary>
        /// Positions of the powerup icons on the 11 x 11 grid
        /// </summary>
        public Vector3 [,] powerUpIconPositions;

        /// <summary>
        /// Position of all numbers of the card
        /// </summary>
        public Dictionary<int, Vector3> powerUpPosition; 

        public BatCarddSlot lastSlotUpdated;
        public Vector3 lastPUPActivePos; //guarda a ultima posicao do puP pra usar na animcao metodo HideSpot

        GameObject powerupContainer;

        public List<PatternProduce> patternsProduced
        {
            get { return patternsInRound; }
        }
        

        /// <summary>
        /// The child lookups below need children named "Powerup" and "PrizeAlpha" and a scene
        /// object at "Card/CardPattern". If one is missing, the following member access throws and
        /// the rest of Awake never runs.
        /// </summary>
        protected override void Awake () {
            base.Awake ();
            ME = this;

            powerupContainer = transform.FindChild("Powerup").gameObject;

            prizeAlpha = transform.FindChild("PrizeAlpha").gameObject;

            GameObject cardPatternsObj = GameObject.Find("Card/CardPattern");
            cardPatterns = cardPatternsObj.AddComponent<BatCardPatterns>();
            cardPatterns.Initiate(prizeAlpha);

            // Frees assets and memory left over from whatever was loaded before this card.
            Resources.UnloadUnusedAssets ();

            GC.Collect();

            GameObject powerUpIcon = BatAssetController.ME.GetAsset<GameObject> ("PowerUpIcon"); // Load powerup icons

            // Six is the largest number of power-up spots the card can show at once, because spots
            // index straight into this list.
            for ( int i = 0; i < 6; i++ ) //Create 6 powerup icons
            {
                GameObject go = Instantiate(powerUpIcon);
                go.AddComponent<ZalrotorImage>().SetSprite( BatAssetController.ME.GetSprite("cardtrigger"), true );
                powerUpIconList.Add(go.AddComponent<PowerUpTriggerIcon>());
                // Icons are parented to the card itself, so the icon positions computed in
                // Initiate are local to the card's transform.
                go.gameObject.transform.SetParent(transform);
                go.gameObject.transform.localScale = Statics.VECTOR3_ONE;
                go.SetActive(false);
            } // Fim for
        } //Fim Awake

        /// <summary>
        /// Rebuilds the whole grid. The first index i picks the row and moves down, and the second
        /// index j picks the column and moves right.
        /// </summary>
        public override void Initiate (int width, int height)
        {
            this.width = width;
            this.height = height;

            size = new Vector2 (width, height);


            // Destroys the slots of an earlier Initiate so that re-initialising does not stack two
            // grids.
            if (slotList != null)
            {
                foreach (BatCarddSlot slot in slotList)
                {
                    Destroy(slot.gameObject);
                }
            }

            slotList = new BatCarddSlot[width, height];
            if (missOnePatterns == null)
                missOnePatterns = new Dictionary<int, List<BingoTuple>>();
            else
                missOnePatterns.Clear();

            sizeRectangle = GetComponent<RectTransform> ();

    
            GameObject slotPrefab = CommonAssetController.ME.GetAsset<GameObject> ("CardSlot");

            // The anchored origin is the card's centre. A 600 x 500 card gives a top-left slot
            // edge at (-300 + 25, 250 - 35) = (-275, 215, 0).
            Vector3 topLeftPosition = new Vector3 (-sizeRectangle.sizeDelta.x / 2f + initPos.x,
                                                  sizeRectangle.sizeDelta.y / 2f - initPos.y,
                                                  0f); // Position of the top left slot

            // Restores the player's saved dauber choice, with 1 when nothing is stored.
            DauberPanel dauberPanel = View.MEE.getDauberPanel();
            dauberPanel.ChangeDauberParticle(
                ZalrotorLocalStorage.ME.GetInt(dauberPanel.dauberKey, 1)
            );

            // Start of a separate table of positions keyed by card number: 1.3 apart per column
            // and 1.2 per row, at z -14.
            float posX = -2.72f;
            float posY = 1.59f;

            powerUpPosition = new Dictionary<int, Vector3>();
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    GameObject slot = Instantiate (slotPrefab);
                    slot.transform.SetParent (slotsContainer.transform);
                    slot.transform.SetAsLastSibling ();
                    slot.AddComponent<BatCarddSlot>().SetSlot(BatGameEngine.ME.card.numbers[i, j]);

                    // Dictionary.Add throws on a repeated key, so every number on the card must be
                    // distinct. For example, cell [1, 2] gets (-2.72 + 2.6, 1.59 - 1.2, -14) =
                    // (-0.12, 0.39, -14).
                    powerUpPosition.Add(
                        BatGameEngine.ME.card.numbers[i, j],
                        new Vector3(posX, posY, -14f)
                    );
    
                     // Slot centre: half a width in from the edge, then width plus gap per column.
                     // With 100-wide slots, column 2 sits at topLeft.x + 50 + 103 * 2 = topLeft.x
                     // + 256.
                     float posx = topLeftPosition.x + slot.GetComponent<RectTransform>().rect.width / 2 + (slot.GetComponent<RectTransform>().rect.width + spacePos.x) * j;
                     // Same on y, going downward per row; it uses height and spacePos.y.
                     float posy = topLeftPosition.y - (slot.GetComponent<RectTransform>().rect.height / 2 + (slot.GetComponent<RectTransform>().rect.height + spacePos.y) * i);
                     slot.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(posx , posy, topLeftPosition.z);
                     slot.transform.localScale = Statics.VECTOR3_ONE;

                    // Names encode row and column, for example slot_2_3, which makes the hierarchy
                    // readable.
                    slot.name = $"slot_{i}_{j}";
                    slotList[i, j] = slot.GetComponent<BatCarddSlot>();
                    posX += 1.3f;
                }
                posX = -2.72f;
                posY -= 1.2f;
            }

            // Always 11 x 11, whatever the width and height. Sizes are read from slot [0, 0], so
            // the grid needs at least one slot.
            powerUpIconPositions = new Vector3[11, 11];

            float distanceBetweenSlot = -284.8f;
            float castXpos = slotList[0, 0].gameObject.GetComponent<RectTransform>().sizeDelta.x / 2f;
            float distanceHeight = 250f;
            float castYpos = slotList[0, 0].gameObject.GetComponent<RectTransform>().sizeDelta.y / 2f + 1.5f;

            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 11; j+= 1)
                {
                    powerUpIconPositions[i, j] = new Vector3(distanceBetweenSlot, distanceHeight);
                    // The x step grows by half a unit per column because j / 2f is float division.
                    // With 50-wide slots the steps are 25, 25.5, 26 and so on: -284.8, then
                    // -259.8, then -234.3.
                    distanceBetweenSlot += castXpos + (float)(j /2f);
                }

                // Each row moves down by half a slot height plus 1.5, and x restarts at -284.8.
                distanceHeight -= castYpos;
                distanceBetweenSlot = -284.8f;
               
            }


    
        } // Fim Initiate

        /// <summary>
        /// Re-places the icons for the current spots. Hiding with preventReset true keeps
        /// onItemPowerup and skips the power_off sound, so a refresh mid-power-up is silent.
        /// </summary>
        public override void InsertPowerUpSpots ()
        {
            string debugTxt = " >>> InsertPowerUpSpots " + BatPowerUpController.ME.spots.Count + " >>>: ";
            HidePowerUpSpots(true);
            // With the controller disabled the icons stay hidden and the dictionary keeps its old
            // contents.
            if (!BatPowerUpController.ME.enabled)
                return;

            powerUpIconInTuples = new Dictionary<BingoTuple, PowerUpTriggerIcon>();

            for ( int i = 0; i < BatPowerUpController.ME.spots.Count; i++ ) {

                spotMap = BatPowerUpController.ME.mapSpot(BatPowerUpController.ME.spots[i]);

                List<int> affectedSlots = BatPowerUpController.ME.affectedSlotsBySpot(BatPowerUpController.ME.spots[i]);

                debugTxt += "\nPosition: " + spotMap.first + " | " + spotMap.second;


                powerUpIconList[i].Enable(); //Active powerup icon
                powerUpIconList[i].transform.localPosition = powerUpIconPositions[spotMap.first, spotMap.second];
                // Add throws if two spots map to the same grid cell.
                powerUpIconInTuples.Add(new BingoTuple(spotMap.first, spotMap.second), powerUpIconList[i]);
                // The per-icon animation plays only when the power-up is first switched on, not on
                // later refreshes while it is already active.
                if (!onItemPowerup)
                    powerUpIconList[i].Animation(); // Call the animation of the powerup 

            } // Fim for
            // Entry effect, played once per activation. The electric sprite sweeps from y 250 to
            // -250 over 2 s and is hidden by name after the same 2 s. The card shakes for 1.5 s
            // with strength 4 and 40 vibrato.
            if (BatPowerUpController.ME.spots.Count > 0 && !onItemPowerup)
            {
                onItemPowerup = true;
                eletricAnim.gameObject.SetActive(true);
                eletricAnim.transform.DOKill();
                eletricAnim.Stop();
                eletricAnim.loop = 4;
                eletricAnim.transform.localPosition = new Vector3(0, 250f,0);
                eletricAnim.transform.DOLocalMoveY(-250, 2f);
                eletricAnim.Play();
                Invoke(INVOKE_HIDE_ELETRIC, 2f);
                transform.DOKill(false);
                transform.DOShakePosition(1.5f, 4f, 40);
                SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("power_on"));
            }
        } // Fim InsertPowerUpSpots

        /// <summary>
        /// Activates only the spot icons whose cell is in spotsList. Each entry is a flat index on
        /// the 11-wide grid, so 25 means row 2, column 3. powerUpIconInTuples must already exist,
        /// and a cell that is already registered makes Add throw.
        /// </summary>
        public void InsertPowerUpMushroomSpots(List<int> spotsList)
        {
            for ( int i = 0; i < BatPowerUpController.ME.spots.Count; i++ ) {

                foreach ( int slot in spotsList ) {


                    spotMap = BatPowerUpController.ME.mapSpot (BatPowerUpController.ME.spots [i]);
                    if ( (slot / 11) == spotMap.first && slot % 11 == spotMap.second ) {
                        spotMap = BatPowerUpController.ME.mapSpot (BatPowerUpController.ME.spots [i]);
                        // Uses SetActive directly rather than Enable, and plays no animation.
                        powerUpIconList[i].gameObject.SetActive (true); //Active powerup icon
                        powerUpIconList[i].transform.localPosition = powerUpIconPositions[spotMap.first, spotMap.second];
                            powerUpIconInTuples.Add(new BingoTuple(spotMap.first, spotMap.second), powerUpIconList[i]);

                    }
                }

            } // Fim for
        } // Fim InserPowerUpOnMushroom

        /// <summary>
        /// Throws if the cell was never registered. The icon's position is kept before disabling so
        /// that later animation can start from it.
        /// </summary>
        public void HideSpot (BingoTuple number)
        {
            lastPUPActivePos = powerUpIconInTuples[number].transform.localPosition; //guarda a ultima posicao do puP pra usar na animcao metodo HideSpot
            powerUpIconInTuples[number].Disable ();
        }

        /// <summary>
        /// Method that only disable all powerups used in old machine
        /// </summary>
        /// <param name="powerups">Powerups.</param>
        public void HideSpotImmediate (Dictionary<string, AirResult> powerups)
        {
            // The spot list comes from the server result under the SPOTS key.
            List<string> spots = Utils.GetArrayResult<string> (powerups [GameNamespaces.SPOTS]);

            for ( int i = 0; i < spots.Count; i++ ) {
                BingoTuple spot = BatPowerUpController.ME.mapSpot (spots [i]);
                if ( powerUpIconInTuples == null ) {
                    powerUpIconInTuples = new Dictionary<BingoTuple, PowerUpTriggerIcon> ();
                }
                // Cells not placed in this session get the icon with the same index, so HideSpot
                // below always finds a key.
                if ( !powerUpIconInTuples.ContainsKey (spot) ) {
                    powerUpIconInTuples.Add (spot, powerUpIconList [i]);
                }
                HideSpot (spot);
            }

        } // Fim HideSpotImediate

        /// <summary>
        /// True from the first InsertPowerUpSpots that has spots until a HidePowerUpSpots call
        /// without preventReset.
        /// </summary>
        bool onItemPowerup = false;

        /// <summary>
        /// Hides the power up icon when the powerup is done
        /// </summary>
        /// <param name="preventReset">If set to <c>true</c> prevent reset.</param>
        public override void HidePowerUpSpots (bool preventReset = false)
        {
            // A full reset ends the power-up state and plays the power_off sound. A refresh keeps
            // both as they are.
            if(!preventReset)
            {
                onItemPowerup = false;
                SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("power_off"));
            }
            // Deactivates every icon but leaves powerUpIconInTuples untouched, so HideSpot can
            // still find earlier cells.
            foreach ( PowerUpTriggerIcon powerupIcon in powerUpIconList ) {
                powerupIcon.gameObject.SetActive (false);
            } // fim foreach
        } // Fim HidePowerUpSpots

        public override void ShowPowerUpSpots ()
        {
            // Turns on all six icons, including any that the last insert did not place.
            foreach ( PowerUpTriggerIcon powerupIcon in powerUpIconList ) {
                powerupIcon.gameObject.SetActive (true);
            } // fim foreach
        } // Fim ShowPowerUpSpots

        /// <summary>
        /// Returns whether pattern animation started or is waiting on a power-up. Dispatch comes
        /// first, so the animation coroutine may already be running when the slot updates below
        /// happen.
        /// </summary>
        public bool OnMarkSlot (BatDraw draw, BatCarddSlot slot, bool isPowerup = false)
        {
            bool anima = CheckPatternDispatch(draw, isPowerup);

            DauberPanel dauberPanel = View.MEE.getDauberPanel();
            // The dauber effect is placed by the slot's grid cell, or (-1, -1) when the slot is
            // not on this card.
            dauberPanel.PlayMark(GetSlotPosition(slot));

            // A matched, non-power-up mark during the extra phase releases the extra being held.
            if ( BatRoundController.ME.onExtra && draw.matched && !isPowerup )
            {
                BatRoundController.ME.ReleaseHoldingExtra();
            }

            AddAndRemoveMissingSlots (draw.produces, true);

            for ( int i = 0; i < width; i++ )
            {
                for ( int j = 0; j < height; j++ )
                {
                    // Only non-zero expectations are written, so cells with 0 keep the value they
                    // last showed.
                    if ( draw.payoutExpectations [i, j] != 0 )
                        slotList [i, j].SetExpectedPayout (draw.payoutExpectations [i, j]);
                } // fim for
            } // fim for

            // Clears the tweens on all slots after every mark.
            foreach ( BatCarddSlot slot2 in slotList )
            {
                slot2.ResetAllTweens ();
            } // fim foreach
            
            return anima;
            
        } // fim OnMarkSlot

        public override void OnDraw (Draw draw)
        {
            // Throws if the draw is not a BatDraw.
            BatDraw bdraw = (BatDraw)draw;
            if ( bdraw.matched )
            {
                if ( BatRoundController.ME.onExtra)
                    BatRoundController.ME.DisableBuyExtra (false);

                // Every slot carrying the drawn number is made available, not just the first one
                // found.
                foreach ( BatCarddSlot slot in slotList )
                {
                    if ( slot.number == bdraw.number )
                        slot.SetAvailable ();
                }
            }

            // During the extra phase every draw, matched or not, bumps the card.
            if (BatRoundController.ME.onExtra)
                BumpCard();
        }

        /// <summary>
        /// Queues the draw's fresh full produces and starts playing them unless a power-up mark
        /// holds them back. incrementalPayout is added before the fresh full check, so a draw that
        /// reports fresh patterns but no full ones still raises it.
        /// </summary>
        public bool CheckPatternDispatch (BatDraw draw, bool powerupMarked)
        {
            int count = draw.freshPatternsCount;

            if ( count == 0 )
                return false; // nada de novo neste sorteio!!!
            // SIM, melhorou...

            incrementalPayout += draw.incrementalPayout;

            countBingoFreshes = 0;

            foreach ( PatternProduce produce in draw.produces )
            {
                if(!produce.freshFull)
                    continue; //Skip this produce

                animaPatterns.Enqueue(produce);

                // Only these four groups count toward countBingoFreshes, which scales the mascot,
                // timing and sound choices later.
                if (produce.pattern.group == BatPatternGroups.BINGO || 
                    produce.pattern.group == BatPatternGroups.DOUBLE_BINGO ||
                    produce.pattern.group == BatPatternGroups.TRIPLE_BINGO ||
                    produce.pattern.group == BatPatternGroups.QUADRUPLE_BINGO)
                    countBingoFreshes++;
            }

            if (animaPatterns.Count == 0)
                return false; // nada de novo neste sorteio!!!
            
            // The queue and payout are kept, and postPowerUpCheckAndCallAnima starts playback once
            // the power-up is unmarked.
            if (powerupMarked)
                return true; // Vai animar apenas depois que desmarcar o powerup necessario

            // The HUD counter restarts from 0 and runs up to the accumulated payout.
            ZENMERIAHudServices.ME.clearTransientPayout();
            ZENMERIAHudServices.ME.startTransientPayout(0, incrementalPayout);

            CheckAndCallAnimas();
            return true;
        } // fim CheckPatternDispatch

        /// <summary>
        /// Same start-up as the end of CheckPatternDispatch, without counting new produces. It
        /// returns false on an empty queue.
        /// </summary>
        public bool postPowerUpCheckAndCallAnima()
        {
            if (animaPatterns.Count == 0)
                return false; // nada de novo neste sorteio!!!

            ZENMERIAHudServices.ME.clearTransientPayout();
            ZENMERIAHudServices.ME.startTransientPayout(0, incrementalPayout);

            CheckAndCallAnimas();

            return true;
        }
        
        /// <summary>
        /// Each non-jackpot pattern calls back here when it finishes, forming a chain. An empty
        /// queue ends the batch: it zeroes the payout and hands control back to the round
        /// controller.
        /// </summary>
        private void CheckAndCallAnimas()
        {
            if (animaPatterns.Count == 0)
            {
                incrementalPayout = 0;
                BatRoundController.ME.OnPostAnimaAction();
                return;
            }
            
            // Count is read after Dequeue. With a queue of two, A goes out with lastProduce false,
            // then B goes out with true.
            StartCoroutine(AnimaPattern(animaPatterns.Dequeue(), animaPatterns.Count == 0, incrementalPayout));
        }

        // animate one pattern
        IEnumerator AnimaPattern(PatternProduce produce, bool lastProduce, int incrementalPayout)
        {
            onPrize = true;
            
            balloonsDispatch = null;

            isJackpot = false;

            if ( lastProduce ) {

                // The wave size uses the batch payout and the pattern group's wave settings, and
                // is skipped once the game is over.
                balloonsDispatch = () => {
                    if (BatGameEngine.ME.over)
                        return;

                    BatView.ME.balloonContainer.CreateWave(incrementalPayout,
                        BalloonContainer.wavesGroup [ produce.pattern.group ]);
                }; // fim lambda expression
            } // fim if

            // The jackpot branch neither waits nor continues the queue. With isJackpot set,
            // EndPatternAnima schedules JackpotEndRound instead.
            if ( produce.pattern == BatPatterns.JACKPOT ) {
                for ( int i = 0; i < width; i++ ) {
                    for ( int j = height - 1; j >= 0; j-- ) {
                        if ( produce.marks [i, j] == PatternState.Mark.Hit ||
                             produce.marks [i, j] == PatternState.Mark.NEAR_MISS ) {
                            cardPatterns.PlayAnimaPattern (produce.pattern.id);
                            slotList [i, j].State = CarddSlot.SlotState.Bingo;
                            BatView.ME.paytable.GetPaytableCard (produce.pattern).Activate ();
                            BatView.ME.paytable.ClearMissing (produce.pattern);
                        } // fim if
                    } // fim for
                }

                isJackpot = true;
            } else {
                countBingoAnima += countBingoFreshes;

                // Index given to each hit slot in scan order. COLUMN_1 counts down from 4 and the
                // others count up from 0, so five hits on COLUMN_1 get 4, 3, 2, 1, 0.
                int bingoIndex = produce.pattern == BatPatterns.COLUMN_1 ? 4 : 0;

                for ( int i = 0; i < width; i++ ) {
                    for ( int j = 0; j < height; j++ ) {
                        if ( produce.marks [i, j] == PatternState.Mark.Hit ||
                             produce.marks [i, j] == PatternState.Mark.NEAR_MISS ) {

                            // The animation time grows with the bingo count. With countBingoAnima
                            // 1, each slot gets 3.
                            SetNewPatternMark(i,j, produce.pattern, bingoIndex, countBingoAnima+2);

                            bingoIndex = produce.pattern == BatPatterns.COLUMN_1 ? (bingoIndex - 1) : (bingoIndex + 1);
                        }
                    } // fim for
                }

                // 1 gives bat_prize2, 2 gives bat_prize3, and 3 or more gives bat_prize4. A batch
                // with two fresh bingos adds 2 per pattern, reaching 2 and then 4.
                if ( countBingoAnima > 2 )
                    BatMascotController.ME.playAnima ("bat_prize4");
                else if ( countBingoAnima > 1 )
                    BatMascotController.ME.playAnima ("bat_prize3");
                else
                    BatMascotController.ME.playAnima ("bat_prize2");

                countSoundBingo++;

                // Sound plays only when this batch brought fewer than two fresh bingo-group
                // patterns. countSoundBingo 1 to 4 or more maps to Prize1 to Prize4.
                if (countBingoFreshes < 2 )
                {
                    if ( isJackpot)
                    {
                        SoundController.ME.PlayFx( BatAssetController.ME.GetAsset<AudioClip> ("PrizeJackpot"));
                    }
                    else if ( countSoundBingo > 3 )
                    {
                        SoundController.ME.PlayFx( BatAssetController.ME.GetAsset<AudioClip> ("Prize4"));
                    }
                    else if (countSoundBingo > 2)
                    {
                        SoundController.ME.PlayFx( BatAssetController.ME.GetAsset<AudioClip> ("Prize3"));
                    }
                    else if (countSoundBingo > 1)
                    {
                        SoundController.ME.PlayFx( BatAssetController.ME.GetAsset<AudioClip> ("Prize2"));
                    }
                    else
                        SoundController.ME.PlayFx( BatAssetController.ME.GetAsset<AudioClip> ("Prize1"));
                }

                    // Non-null only for the batch's last pattern.
                    balloonsDispatch?.Invoke();

                // Waits countBingoAnima + 3 seconds before the next pattern, for example 5 s when
                // the count is 2.
                yield return new WaitForSeconds(countBingoAnima + 3);

                CheckAndCallAnimas();
            }
        }

        /// <summary>
        /// Hides the prize overlay. Otherwise it fires any pending balloons, moves the queue on and
        /// fades back to the game music at 0.8 volume over 0.3 s. For a jackpot it ends the round
        /// after 1 s.
        /// </summary>
        public void EndPatternAnima ()
        {
            prizeAlpha.SetActive (false);

            if (!isJackpot)
            {
                balloonsDispatch?.Invoke();

                CheckAndCallAnimas();

                SoundController.ME.FadeChangeMusic( BatAssetController.ME.GetAsset<AudioClip> ("TrilhaBatGame"), 0.8f, 0.3f, true);
            } 
            else
            {
                Invoke ("JackpotEndRound", 1f);
            }
        } // Fim EndPatternAnima

        public void DispatchBalloons()
        {
            balloonsDispatch?.Invoke();
        }

        /// <summary>
        /// Turns off both slot interaction and the slots' world-space buttons; EnableSlots reverses
        /// both.
        /// </summary>
        public void DisableSlots ()
        {
            foreach ( BatCarddSlot slot in slotList ) {
                slot.DisableInteraction ();
                slot.GetComponent<ZalrotorButton>().IgnoreButtonOnWorld();
            } // fim foreach
        } // fim DisableSlots

        public void EnableSlots ()
        {
            foreach ( BatCarddSlot slot in slotList ) {
                slot.EnableInteraction ();
                slot.GetComponent<ZalrotorButton>().EnableButtonOnWorld();
            } // fim foreach
        } // fim EnableSlots

        /// <summary>
        /// Called by name through Invoke, so renaming it breaks the jackpot ending silently.
        /// </summary>
        void JackpotEndRound ()
        {
            BatRoundController.ME.EndRound();
        }

        /// <summary>
        /// Shows the blinking border and locks the slots at once, then runs the method named by
        /// INVOKE_DELAY_ENABLE_EXTRA after 0.8 s.
        /// </summary>
        public override void EnableBuyExtra ()
        {
            Utils.log ("EnableBuyExtra in Card");
            OnBorderExtra ();
            DisableSlots ();
            Invoke(INVOKE_DELAY_ENABLE_EXTRA, .8f);
        }

        const string INVOKE_DELAY_ENABLE_EXTRA = "InvokeDelayEnableExtra";


        /// <summary>
        /// Unlocks the slots and hides the hit effect; the border stays until HideBorder.
        /// </summary>
        public override void DisableBuyExtra ()
        {
            EnableSlots ();
            cardHit.Disable ();
        }

        /// <summary>
        /// Swaps in the help border and blinks it every 3 s, first after 3 s, until HideBorder
        /// cancels it.
        /// </summary>
        public override void OnBorderExtra ()
        {
            cardBorder.SetSprite (BatAssetController.ME.GetSprite ("helpcard"), true);
            cardBorder.gameObject.SetActive (true);
            InvokeRepeating ("BlinkBorder", 3f, 3f);
        }

        /// <summary>
        /// Starts the slot's bingo animation at the given order and time, locks it in the Bingo
        /// state, and updates the paytable entry for the pattern.
        /// </summary>
        void SetNewPatternMark(int i, int j, Pattern p, int bingoIndex, float animaTime)
        {
            BatCarddSlot slot = slotList [i, j];
            slot.TurnOnBingo (bingoIndex, animaTime);
            slot.State = CarddSlot.SlotState.Bingo;
            BatView.ME.paytable.GetPaytableCard (p).Activate ();
            BatView.ME.paytable.ClearMissing (p);
        }

        public override void HideBorder ()
        {
            CancelInvoke ("BlinkBorder");
            cardBorder.gameObject.SetActive (false);
        } // fim HideBorder

        /// <summary>
        /// Needs a prior Initiate, because it clears missOnePatterns and walks slotList. Every slot
        /// goes back to waiting, enabled and unmarked.
        /// </summary>
        public override void Reset ()
        {
            base.Reset ();
            lastSlotUpdated = null;
            patternsInRound.Clear();
            HideBorder ();
            missOnePatterns.Clear ();

            countSoundBingo = 0;
            countBingoAnima = 0;

            foreach ( BatCarddSlot slot in slotList ) {
                slot.State = CarddSlot.SlotState.WaitingDraw;
                slot.EnableSlot ();
                slot.text.currentText.enabled = true;
                slot.powerupMarked = false;
                slot.powerupForCheck = null;
                slot.ResetAllTweens ();
                slot.GetComponent<ZalrotorButton>().EnableButtonOnWorld();
            } // fim foreach
        } // fim Reset

        /// <summary>
        /// Tilts the card toward a hit. With (2, 0.1), y becomes 2.0, giving rotation (1, -1, 0). A
        /// hit near the centre, such as (0.4, -1.9), rounds to no tilt and bumps instead.
        /// </summary>
        public override void HitCard (Vector3 slotPosition)
        {
            slotPosition.y += yCorrection;

            float yAngle = slotPosition.y * angleHit;
            float xAngle = slotPosition.x * angleHit * -1f;

            // Kills running tweens on the transform so a new hit never fights a half-finished tilt
            // or bump.
            transform.DOKill (false);

            if ( Mathf.RoundToInt (yAngle) == 0 && Mathf.RoundToInt (xAngle) == 0 )
                BumpCard ();
            else
                transform.DOLocalRotate (new Vector3 (yAngle, xAngle, 0f), 0.2f)
                    .OnComplete (() => BackToInitialPosition ());
        }

        /// <summary>
        /// Shrinks to 0.98 on x and y over 0.2 s, then returns to rest.
        /// </summary>
        public void BumpCard()
            => transform.DOScale(new Vector3(0.98f, 0.98f, 1), 0.2f).OnComplete(() => BackToInitialPosition());

        /// <summary>
        /// Resets both rotation and scale, so it serves as the end of both tilt and bump.
        /// </summary>
        void BackToInitialPosition ()
        {
            transform.DOLocalRotate (Statics.VECTOR3_ZERO, 0.2f);
            transform.DOScale (Statics.VECTOR3_ONE, 0.2f);
        } // fim BackToInitialPosition

        /// <summary>
        /// One blink sequence. Alpha snaps to 1, then overlapping 0.3 s fades start every 0.15 s,
        /// alternating down and up, and end visible at about 1.05 s.
        /// </summary>
        public void BlinkBorder ()
        {
            // Killing earlier fades first keeps each repeat of the 3 s cycle from overlapping the
            // last one.
            cardBorder.image.DOKill (false);

            cardBorder.image
                .DOFade (1f, 0f);
            cardBorder.image
                .DOFade (0f, 0.3f);
            cardBorder.image
                .DOFade (1f, 0.3f)
                .SetDelay (0.15f);
            cardBorder.image
                .DOFade (0f, 0.3f)
                .SetDelay (0.3f);
            cardBorder.image
                .DOFade (1f, 0.3f)
                .SetDelay (0.45f);
            cardBorder.image
                .DOFade (0f, 0.3f)
                .SetDelay (0.6f);
            cardBorder.image
                .DOFade (1f, 0.3f)
                .SetDelay (0.75f);
        } // fim BlinkBorder

        /// <summary>
        /// Linear search over the grid, returning (row, column), or (-1, -1) when the slot is not
        /// on this card.
        /// </summary>
        public BingoTuple GetSlotPosition(BatCarddSlot slot)
        {
            for(int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    if (slotList[i,j].Equals(slot))
                        return new BingoTuple(i, j);
                }
            }
            return new BingoTuple(-1, -1);
        }
    } // fim class BatCardd
} // fim namespace com.zalrotor.zenmeria.bat.components.card
