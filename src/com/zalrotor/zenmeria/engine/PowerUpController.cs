/*
 * Places power-up trigger spots on a grid whose coordinates run from 0 to 10, twice the
 * coordinates of the 5-by-5 card. When all card slots under a spot have been matched, it draws a
 * power-up type from a per-round pool. resetOcurrencesMatrix sets that pool, where a repeated type
 * gets more draws, and creates one stub per distinct type for availability checks. resetSpots
 * picks the spots, reset copies the pool and the spot-to-slot lists for a round, and notifyMatch
 * consumes slots and queues drawn power-ups. callPowerUp then moves the head of that queue into
 * the called list and runs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.airong.ds;
using UnityEngine;
using com.zalrotor.airong.events;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.tuple;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.euclidean;
using com.zalrotor.airong.error;
using com.zalrotor.domain.profiles;
using com.zalrotor.airong;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.slots;
using com.zalrotor.domain.domain;
using com.zalrotor.zenmeria.main.games;

namespace com.zalrotor.zenmeria.engine
{
    public abstract class PowerUpController<E, V, D, P> : PowerUpServices
        where E : GameEngine
        where V : View
        where D : Payout
        where P : PowerUp<E, V, D>

    {

        public const bool LOG = false;

        protected List<Type> occurrencesMatrix;

        protected abstract E engine { get; }

        protected abstract V view { get; }

        public void resetOcurrencesMatrix(List<Type> occurrencesMatrix)
        {
            this.occurrencesMatrix = occurrencesMatrix;
            stubs.Clear();
            stubsDictio.Clear();

            occurrencesMatrix.GroupBy(t => t).ToList().ForEach(ci =>
            {
                Type ctype = ci.Key;
                // Each distinct type needs a parameterless constructor. The stub serves only for
                // checks; drawPowerUp creates a separate instance that gets processed.
                P instance = (P) Activator.CreateInstance(ctype);
                stubs.Add(instance);
                stubsDictio[ctype] = instance;
            });
        }

        public readonly List<P> stubs = new List<P>();
        protected readonly Dictionary<Type, P> stubsDictio = new Dictionary<Type, P>();
        
        /// <summary>
        /// Remaining pool for the current round; each successful draw removes one occurrence.
        /// </summary>
        protected readonly List<Type> occs = new List<Type>();

        // SPOTS
        public readonly List<int> spots = new List<int>();

        /// <summary>
        /// slotsBySpotMatrix keeps the card slots each spot covers, and slotsBySpot is the
        /// per-round copy from which notifyMatch removes matched slots.
        /// </summary>
        protected readonly List<List<int>> slotsBySpotMatrix = new List<List<int>>();
        protected readonly List<List<int>> slotsBySpot = new List<List<int>>();


        public readonly List<P> calledPowerups = new List<P>();
        public readonly List<P> pendingPowerups = new List<P>();

        protected PowerUpController(List<Type> occurrencesMatrix)
        {
            resetOcurrencesMatrix(occurrencesMatrix);
        }

        public override List<Type> types()
        {
            return stubs.Select(x => x.GetType()).ToList();
        }

        public override void init()
        {
            base.init();
            MainStats.MEE.POWERS_TOP_UP += notifyPowerTopUp;
        }

        public Type currentType
        {
            get;
            protected set;
        }

        /// <summary>
        /// A power top-up turns the controller on when the new amount is positive and off when it
        /// is zero or less.
        /// </summary>
        private void notifyPowerTopUp(int powers)
        {
            enabled = powers > 0;
        }

        /// <summary>
        /// Also clears the spots, so no spot can fire until resetSpots picks new ones.
        /// </summary>
        public virtual void initiate()
        {
            spots.Clear();
            slotsBySpotMatrix.Clear();
            pendingPowerups.Clear();
            calledPowerups.Clear();

            reset();
        }

        public virtual void reset()
        {
            powerupBlows = 0;
            calledPowerups.Clear();

            occs.Clear();
            occs.AddRange(occurrencesMatrix);

            slotsBySpot.Clear();
            // Copies each list so that notifyMatch can consume slots without touching what
            // resetSpots picked; the next reset restores the full lists.
            foreach (var slotz in slotsBySpotMatrix)
                slotsBySpot.Add(new List<int>(slotz));
        }

        public BingoTuple mapSpot(int spot)
        {
            // A spot number is row*11 + column: spot 24 maps to (2, 2).
            return new BingoTuple(spot / 11, spot % 11);
        }

        public List<int> affectedSlotsBySpot(int spot)
        {
            List<int> l = new List<int>();

            BingoTuple tuple = mapSpot(spot);

            for (int line = 0; line < 5; line++)
            {
                for (int column = 0; column < 5; column++)
                {
                    // Card cell (line, column) spans spot coordinates 2*line to 2*line+2, and the
                    // same for columns. The slot number is line*5 + column, the same numbering
                    // notifyMatch uses.
                    if (new Rectangle(line * 2, column * 2, (line + 1) * 2, (column + 1) * 2).contains(tuple))
                        l.Add(line * 5 + column);
                }
            }

            return l;
        }

        public P powerup
        {
            get { return pendingPowerups.Count > 0 ? pendingPowerups[0] : default(P); }
        }

        public P lastPowerup
        {
            get { return calledPowerups.Count > 0 ? calledPowerups[calledPowerups.Count - 1] : default(P); }
        }

        private void addIfNotInExclusionList(int spot, List<int> exclusionList, UniqueList<int> addingList)
        {
            // Rejects a spot if any of its slots is already excluded, so picked spots never share
            // a slot.
            if (!affectedSlotsBySpot(spot).Intersect(exclusionList).Any())
                addingList.AddUniqueOrError(spot);
        }

        public override bool canSwitchEnableState()
        {
            return !engine.hasRound && base.canSwitchEnableState();
        }

        private void pickSlot(UniqueList<int> list, List<int> exclusionList, List<int> spotss, List<List<int>> slotsBySpotMatrixx)
        {
            // removeRandom takes the spot out of the candidates, and its slots then join the
            // exclusion list for later picks.
            int spot = list.removeRandom();

            spotss.Add(spot);

            slotsBySpotMatrixx.Add(affectedSlotsBySpot(spot));

            exclusionList.AddRange(affectedSlotsBySpot(spot));
        }

        protected void pickSingleSlot(List<int> exclusionList, List<int> spotss, List<List<int>> slotsBySpotMatrixx)
        {
            UniqueList<int> l = new UniqueList<int>();

            // Candidates are odd positions on the outer rows and columns: j is 0 or 10, so both
            // (j, i) and (i, j) lie on the border.
            for (int i = 1; i <= 10; i += 2)
            {
                for (int j = 0; j <= 10; j += 10)
                {
                    addIfNotInExclusionList(j * 11 + i, exclusionList, l);
                    addIfNotInExclusionList(i * 11 + j, exclusionList, l);
                }
            }

            exclusionList.AddRange(spotss);

            pickSlot(l, exclusionList, spotss, slotsBySpotMatrixx);
        }

        protected void pickDoubleSlot(List<int> exclusionList, List<int> spotss, List<List<int>> slotsBySpotMatrixx)
        {
            UniqueList<int> l = new UniqueList<int>();

            // Candidates have one even inner coordinate from 2 to 8 and one odd coordinate.
            for (int i = 2; i <= 8; i += 2)
            {
                for (int j = 1; j <= 9; j += 2)
                {
                    addIfNotInExclusionList(i * 11 + j, exclusionList, l);
                    addIfNotInExclusionList(j * 11 + i, exclusionList, l);
                }
            }

            pickSlot(l, exclusionList, spotss, slotsBySpotMatrixx);
        }

        protected void pickQuadrupleSlot(List<int> exclusionList, List<int> spotss, List<List<int>> slotsBySpotMatrixx)
        {
            UniqueList<int> l = new UniqueList<int>();

            // Both coordinates are even and lie from 2 to 8, the inner crossings of the cell
            // boundaries.
            for (int i = 2; i <= 8; i += 2)
            {
                for (int j = 2; j <= 8; j += 2)
                {
                    addIfNotInExclusionList(i * 11 + j, exclusionList, l);
                }
            }

            pickSlot(l, exclusionList, spotss, slotsBySpotMatrixx);
        }

        public virtual void resetSpots()
        {
            spots.Clear();
            slotsBySpotMatrix.Clear();
            powerupBlows = 0;


            // At most three spots, one per available type up to three. In production or validation
            // mode they are two doubles and then a quadruple, otherwise all singles; for example,
            // two available types outside those modes give two single spots.
            int currentAmount = countTypesAvailable();

            List<int> exclusionList = new List<int>();

            int nofSimple = 0;
            int nofDouble = 0;
            int nofQuadruple = 0;

            if (currentAmount > 0)
                if ((com.zalrotor.domain.profiles.BaseProfile.ME.production || com.zalrotor.domain.profiles.BaseProfile.ME.validationMode))
                { nofDouble++; }
                else
                { nofSimple++; }
            if (currentAmount > 1)
                if ((com.zalrotor.domain.profiles.BaseProfile.ME.production || com.zalrotor.domain.profiles.BaseProfile.ME.validationMode))
                { nofDouble++; }
                else
                { nofSimple++; }
            if (currentAmount > 2)
                if ((com.zalrotor.domain.profiles.BaseProfile.ME.production || com.zalrotor.domain.profiles.BaseProfile.ME.validationMode))
                { nofQuadruple++; }
                else
                { nofSimple++; }

            // Slot 12 is the card's centre at row 2, column 2, so no spot may cover it.
            if (GameEngine.MEE.holed)
                exclusionList.Add(12);

            for (int i = 0; i < nofSimple; i++)
                pickSingleSlot(exclusionList, spots, slotsBySpotMatrix);

            for (int i = 0; i < nofDouble; i++)
                pickDoubleSlot(exclusionList, spots, slotsBySpotMatrix);

            for (int i = 0; i < nofQuadruple; i++)
                pickQuadrupleSlot(exclusionList, spots, slotsBySpotMatrix);

            reset();
        }

        public int powerupBlows
        {
            get;
            private set;
        }

        /// <summary>
        /// Spots that have not fired yet in this round.
        /// </summary>
        public int availableBlows
        {
            get { return spots.Count - powerupBlows; }
        }

        public void notifyMatch(BingoTuple tuple)
        {
            // Slot number on the 5-by-5 card: (3, 1) gives 16.
            int n = tuple.first * 5 + tuple.second;

            foreach (List<int> item in slotsBySpot)
            {
                // Remove returns false once a list is empty, so each spot fires at most once per
                // round, on the match that takes its last slot.
                if (item.Remove(n) && item.Count == 0)
                {
                    // The blow is counted even when the draw then yields nothing.
                    powerupBlows++;

                    P drawn = drawPowerUp();
                    if (drawn == null) continue; // POWERUP FAILED: no power-up left to draw, the spot fires nothing
                    pendingPowerups.Add(drawn);

                    // The view gets the head of the pending queue, which is the power-up just
                    // drawn only when no earlier one was still pending.
                    view?.notifyPowerUpTrigger(this.powerup, this.mapSpot(spots[slotsBySpot.IndexOf(item)]));
                }

            }
        }
        private bool isAvailable(P stub)
        {
            if (!FlagsController.ME.contains(stub.flag))
                return false;

            // Outside a round only the flag matters; during a round, canTrigger receives how many
            // power-ups of this type were already called.
            return !this.engine.hasRound || stub.canTrigger(this.calledPowerups.Count(power => power.GetType() == stub.GetType()));
        }

        public override int availableCount()
        {
            return stubs.Aggregate(0, (sum, stub) => sum + (isAvailable(stub) ? 1 : 0));
        }

        /// <summary>
        /// Unlike availableCount, this lists only types still left in the round's pool.
        /// </summary>
        public List<Type> availableList()
        {
            return stubs.Where(power => isAvailable(power) && occs.Contains(power.GetType())).Select(power => power.GetType()).ToList();
        }

        private P drawPowerUp()
        {
            // Works on a copy so that rejected types stay in occs for later draws; only the
            // accepted type is removed from occs.
            List<Type> drawOccs = occs.Select(x => x).ToList();

            while (drawOccs.Count > 0)
            {
                int preferredFlag = consumePreferredFlag();
                // A positive preferred flag picks the first stub with that flag whose type is
                // still in drawOccs and removes it there; First throws if no stub qualifies.
                // Otherwise a random type is taken.
                Type pick = preferredFlag > 0 ? stubsDictio.First(x => x.Value.flag == preferredFlag && drawOccs.Remove(x.Key)).Key : drawOccs.removeRandom();

                if (isAvailable(stubsDictio[pick]))
                {
                    occs.Remove(pick);
                    currentType = pick;
                    return (P)Activator.CreateInstance(pick);
                }
            }

            Utils.log("occs=" + ListUtils.toString(occs));
            Utils.log("drawOccs=" + ListUtils.toString(drawOccs));
            // Reached only when every type left in the pool was unavailable, or when the pool was
            // empty.
            Utils.logError("POWERUP FAILED", false);

            currentType = null;
            return default(P);
        }

        public bool canCallPowerUp
        {
            get { return powerup != null; }
        }

        public bool callPowerUp(params object[] inputs)
        {
            if (!canCallPowerUp)
                throw new ZalrotorException();



            // Only the head of the queue can be called. It moves to calledPowerups before
            // processing, so the counts canTrigger sees include it.
            P lastpw = powerup;

            if (!pendingPowerups.Remove(lastpw))
                throw new ZalrotorException();

            calledPowerups.Add(lastpw);


            lastpw.process(inputs);


            LoopGuard guard = new LoopGuard(100);
            // Processing can make queued power-ups unavailable, since the called count has just
            // risen. Such heads are dropped until an available one is at the head or the queue is
            // empty.
            while (powerup != null && !isAvailable(powerup) && guard.loop())
            {
                pendingPowerups.Remove(powerup); //descarta power-up invalido
            }

            return true;
        }

        public override string ToString()
        {
            return "[ " + currentType + "," + powerup?.action + "," + powerup?.additionalPayout + " ]";
        }
    }
}
