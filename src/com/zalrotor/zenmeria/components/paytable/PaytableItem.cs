/*
 * Shows one PatternGroup on a single PaytableCard instantiated under this object. When the group
 * has several patterns and animation is enabled, it cycles through them every two seconds.
 * GetPaytableCard stops that cycle, shows a requested pattern and records it in cardsMissingList.
 * Once two or more patterns are recorded, a second repeating invoke rotates through them. Clear
 * and ClearRound cancel the rotation, reset the card and list, and restart the pattern cycle
 * through CheckAnimate.
 */
using System.Collections.Generic;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using UnityEngine;
using com.zalrotor.domain.utils;

using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.engine;
namespace com.zalrotor.zenmeria.components.paytable
{
    public class PaytableItem : ZENMERIAComponent
    {
        PaytableCard currentCard;
        /// <summary>
        /// Index of the next pattern AnimatePaytable shows; it wraps to 0 and is kept across Clear.
        /// </summary>
        int patternIndex = 0;
        /// <summary>
        /// Patterns passed to GetPaytableCard. Contains keeps it free of duplicates when adding,
        /// while ClearMissing matches entries by id.
        /// </summary>
        List<Pattern> cardsMissingList;
        int missingIndex = 0;
        PatternGroup group;
        /// <summary>
        /// True while AnimateCardsMissing repeats, so GetPaytableCard does not schedule it a second
        /// time.
        /// </summary>
        bool onAnimate;
        bool paytableAnimated;
        int labelCount;

        /// <summary>
        /// A labelColor of 0 keeps the card's own label color. With paytableAnimated false, the
        /// count label is shown and patterns do not cycle.
        /// </summary>
        public void Initiate(AssetController ac, PatternGroup group, Dictionary<string, int> colors, Vector3 position
            , bool paytableAnimated = true, int labelCount = 0, int labelColor = 0)
        {
            this.labelCount = labelCount;
            this.group = group;
            this.paytableAnimated = paytableAnimated;
            var card = ac.GetAsset<GameObject>("PaytableCard");
            cardsMissingList = new List<Pattern>();

            var toCard = Instantiate(card);

            toCard.transform.SetParent(transform);
            toCard.transform.SetAsLastSibling();
            toCard.GetComponent<RectTransform>().localScale = new Vector3(0.7f, 0.7f, 0.7f);
            toCard.GetComponent<RectTransform>().anchoredPosition3D = position;

            var paytableCard = toCard.AddComponent<PaytableCard>();

            toCard.name = "PaytableCard_" + group.id;

            paytableCard.Initiate(ac, false, null, colors);

            currentCard = paytableCard;

            // Shows the first pattern immediately; an empty pattern list throws here.
            paytableCard.SetPattern(group.patterns[0]);
            CheckAnimate();

            if (!this.paytableAnimated )
            {
                currentCard.labelNumberCount.gameObject.SetActive(true);
                currentCard.labelNumberCount.text = labelCount.ToString();
                if(labelColor != 0) currentCard.labelNumberCount.color = ColorUtils.ColorHEX(labelColor);
            }
        }
        /// <summary>
        /// positions[0] anchors the card, and the next two or three entries go to PaytableCard.
        /// Fewer than three positions throws. paytableAnimated keeps its default of false here, so
        /// CheckAnimate never starts cycling for this item.
        /// </summary>
        public void Initiate(AssetController ac, PatternGroup group, Dictionary<string, int> colors, Vector3[] positions)
        {
            this.group = group;
            var card = ac.GetAsset<GameObject>("PaytableCard");
            cardsMissingList = new List<Pattern>();

            var toCard = Instantiate(card);

            toCard.transform.SetParent(transform);
            toCard.transform.SetAsLastSibling();
            toCard.GetComponent<RectTransform>().localScale = new Vector3(1f,1f, 1f);
            toCard.GetComponent<RectTransform>().anchoredPosition3D = positions[0];

            var paytableCard = toCard.AddComponent<PaytableCard>();

            toCard.name = "PaytableCard_" + group.id;

            if (positions.Length > 3)
                paytableCard.Initiate(ac, true, new[] { positions[1], positions[2], positions[3] }, colors);
            else
                paytableCard.Initiate(ac, true, new[] { positions[1], positions[2] }, colors);

            currentCard = paytableCard;

            paytableCard.SetPattern(group.patterns[0]);
        }

        public void CheckAnimate()
        {
            if (group.patterns.Count > 1 && paytableAnimated)
            {
                // Cancelling first keeps repeated calls from stacking schedules. The direct call
                // shows a pattern immediately, and the next ones follow every 2 seconds after a 2
                // second delay.
                CancelInvoke("AnimatePaytable");
                AnimatePaytable();
                InvokeRepeating("AnimatePaytable", 2.0f, 2.0f);
            }
        }

        /// <summary>
        /// With three patterns, the cards shown are 0, 1, 2, 0 and so on, because the index resets
        /// when it reaches Count.
        /// </summary>
        public void AnimatePaytable()
        {
            currentCard.ResetSlots();
            currentCard.SetPattern(group.patterns[patternIndex]);
            patternIndex++;

            if (patternIndex == group.patterns.Count)
                patternIndex = 0;
        }
        public void Clear()
        {
            onAnimate = false;
            CancelInvoke("AnimateCardsMissing");

            missingIndex = 0;
            currentCard.Clear();
            cardsMissingList.Clear();
            // The label comes back only for a non-animated item with a non-zero count;
            // GetPaytableCard hides it.
            if (!paytableAnimated && labelCount != 0) currentCard.labelNumberCount.gameObject.SetActive(true);
            CheckAnimate();
        }
        public void ClearRound()
        {
            onAnimate = false;
            CancelInvoke("AnimateCardsMissing");
            missingIndex = 0;
            // Unlike Clear, this also resets the missing marks and returns the card to the first
            // pattern.
            currentCard.ResetMissing();
            currentCard.ResetSlots();
            currentCard.Clear();
            cardsMissingList.Clear();
            currentCard.SetPattern(group.patterns[0]);
            CheckAnimate();
        }
        public void ClearMissing(Pattern p)
        {
            for (int i = 0; i < cardsMissingList.Count; i++)
            {
                if (cardsMissingList[i].id == p.id)
                {
                    cardsMissingList.RemoveAt(i);
                }
            }
        }
        public PaytableCard GetPaytableCard(Pattern p)
        {
            // Stops the pattern cycle so it cannot overwrite the requested pattern. Only Clear,
            // ClearRound or CheckAnimate start it again.
            CancelInvoke("AnimatePaytable");

            currentCard.Clear();
            currentCard.ResetSlots();
            currentCard.SetPattern(p);

            if (!cardsMissingList.Contains(p))
                cardsMissingList.Add(p);

            // One recorded pattern shows statically. A second distinct pattern raises Count to 2
            // and starts rotating every 2 seconds.
            if (cardsMissingList.Count > 1 && !onAnimate)
            {
                Utils.log("Missing in  " + currentCard.pattern.id);
                InvokeRepeating("AnimateCardsMissing", 2.0f, 2.0f);
                onAnimate = true;
            }
            if (cardsMissingList.Count > 0) currentCard.labelNumberCount?.gameObject.SetActive(false);
            return currentCard;
        }

        void AnimateCardsMissing()
        {

            // The guard covers ClearMissing shrinking the list below missingIndex. The index then
            // wraps to 0 once it reaches Count.
            if (cardsMissingList.Count > missingIndex)
            {
                currentCard.ResetSlots();
                currentCard.SetPattern(cardsMissingList[missingIndex]);
            }

            missingIndex++;

            if (missingIndex >= cardsMissingList.Count)
            {
                missingIndex = 0;
            }
        }
    }
}
