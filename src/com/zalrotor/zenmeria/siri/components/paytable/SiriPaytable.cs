/*
 * Siri's prize panel. Awake sets the background sprites and adds five PaytableItem components, one
 * for each pattern group (jackpot, bingo, cross, ex, box), each with its idle color and position.
 * Lookups go through GetItem by pattern group id. As a result, ClearMissing ignores a pattern from
 * any other group, while GetPaytableCard throws for it. Clear and ClearRound pass the call on to
 * all five items.
 */
using System.Collections.Generic;
using com.zalrotor.airong.error;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.paytable;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.paytable
{
    public class SiriPaytable : ZalrotorComponent, Paytable
    {
        /// <summary>
        /// Label and value offsets for the jackpot item. Only the jackpot gets an array of three
        /// positions; each other group gets one position plus true.
        /// </summary>
        private readonly Vector3 JACKPOT_TEXT = new Vector3(-110, 12.3f);
        private readonly Vector3 JACKPOT_TEXT_VALUE = new Vector3(-105, -20);

        PaytableItem bingoCards, jackpotCards, crossCard, exCard, boxCard;

        public void Awake()
        {
            // GameObject.Find searches the whole scene by name. If no object has this name, bg is
            // null and the next line throws.
            GameObject bg = GameObject.Find("PaytableBackground");
            bg.AddComponent<ZalrotorImage>().SetSprite(SiriAssetController.ME.GetSprite("prizepanel1"), true);
            setChildSprite(this, "PrizePanel", SiriAssetController.ME, "prizepanel2", true);

            jackpotCards = gameObject.AddComponent<PaytableItem>();
            jackpotCards.Initiate(SiriAssetController.ME, SiriPatternGroups.JACKPOT, new Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0xDA2E00 }
            }, new[] { new Vector3(80, 40), JACKPOT_TEXT, JACKPOT_TEXT_VALUE });

            bingoCards = gameObject.AddComponent<PaytableItem>();
            // The four small groups sit in a row at y -40, at x -77, -21, 35 and 93, which is
            // about 56 units apart.
            bingoCards.Initiate(SiriAssetController.ME, SiriPatternGroups.BINGO, new Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0x952B00 }
            }, new Vector3(-77, -40), true);

            crossCard = gameObject.AddComponent<PaytableItem>();
            crossCard.Initiate(SiriAssetController.ME, SiriPatternGroups.CROSS, new Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0x5495 }
            }, new Vector3(-21, -40), true);

            exCard = gameObject.AddComponent<PaytableItem>();
            exCard.Initiate(SiriAssetController.ME, SiriPatternGroups.EX, new Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0x9504 }
            }, new Vector3(35, -40), true);

            boxCard = gameObject.AddComponent<PaytableItem>();
            boxCard.Initiate(SiriAssetController.ME, SiriPatternGroups.BOX, new Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0x950089 }
            }, new Vector3(93, -40), true);
        }

        /// <summary>
        /// Matching is by group id rather than by object, so a group instance that has the same id
        /// still finds its item. Any unknown group gives null.
        /// </summary>
        private PaytableItem GetItem(Pattern p)
        {
            if (p.group.id == SiriPatternGroups.BINGO.id) return bingoCards;
            if (p.group.id == SiriPatternGroups.CROSS.id) return crossCard;
            if (p.group.id == SiriPatternGroups.EX.id) return exCard;
            if (p.group.id == SiriPatternGroups.BOX.id) return boxCard;
            if (p.group.id == SiriPatternGroups.JACKPOT.id) return jackpotCards;
            return null;
        }

        public void ClearMissing(Pattern p)
        {
            // A pattern from an unknown group gives null here, and the call is skipped.
            GetItem(p)?.ClearMissing(p);
        }

        public PaytableCard GetPaytableCard(Pattern p)
        {
            PaytableItem item = GetItem(p);
            if (item == null) throw new ZalrotorException("UNKNOW PAYOUT CARD");
            return item.GetPaytableCard(p);
        }

        public void Clear()
        {
            // This throws if Awake has not run, because the items stay null until then.
            bingoCards.Clear(); crossCard.Clear(); exCard.Clear(); boxCard.Clear(); jackpotCards.Clear();
        }

        public void ClearRound()
        {
            bingoCards.ClearRound(); crossCard.ClearRound(); exCard.ClearRound(); boxCard.ClearRound(); jackpotCards.ClearRound();
        }
    }
}
