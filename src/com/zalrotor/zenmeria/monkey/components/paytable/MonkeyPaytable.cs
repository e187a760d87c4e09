/*
 * Builds the monkey paytable from five PaytableItem components on this object, one per monkey
 * pattern group. Each item gets its own idle color and layout position. The remaining methods send
 * work by a pattern's group id to the matching item, or pass clear calls to all five. Awake must
 * run before any other method, because the item fields are only assigned there.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.paytable;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using UnityEngine;

namespace com.zalrotor.zenmeria.monkey.components.paytable
{
    public class MonkeyPaytable : ZalrotorComponent, Paytable
    {
        private readonly Vector3 JACKPOT_TEXT = new Vector3(-110, 12.3f);
        private readonly Vector3 JACKPOT_TEXT_VALUE = new Vector3(-105, -20);

        /// <summary>
        /// Field names do not follow the group names: crossCard holds FUJI, exCard holds YING_YANG
        /// and boxCard holds MONKEY.
        /// </summary>
        PaytableItem bingoCards, jackpotCards, crossCard, exCard, boxCard;

        public void Awake()
        {
            //background
            GameObject bg = GameObject.Find("PaytableBackground");
            // The background is found by name across the whole scene, not under this object, so it
            // must exist when Awake runs.
            bg.AddComponent<ZalrotorImage>().SetSprite(MonkeyAssetController.ME.GetSprite("prizepanel1"), true);
            setChildSprite(this, "PrizePanel", MonkeyAssetController.ME, "prizepanel2", true);

            //Cards
            jackpotCards = gameObject.AddComponent<PaytableItem>();
            // The jackpot item gets an array of three positions, the card first and then the
            // jackpot text and value positions. The other four items get one position and true.
            jackpotCards.Initiate(MonkeyAssetController.ME, MonkeyPatternGroups.JACKPOT, new System.Collections.Generic.Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0xDA2E00 }
            }, new[] { new Vector3(80, 40), JACKPOT_TEXT, JACKPOT_TEXT_VALUE });

            bingoCards = gameObject.AddComponent<PaytableItem>();
            bingoCards.Initiate(MonkeyAssetController.ME, MonkeyPatternGroups.BINGO, new System.Collections.Generic.Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0x952B00 }
            }, new Vector3(-77, -40), true);

            crossCard = gameObject.AddComponent<PaytableItem>();
            crossCard.Initiate(MonkeyAssetController.ME, MonkeyPatternGroups.FUJI, new System.Collections.Generic.Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0x5495 }
            }, new Vector3(-21, -40), true);

            exCard = gameObject.AddComponent<PaytableItem>();
            exCard.Initiate(MonkeyAssetController.ME, MonkeyPatternGroups.YING_YANG, new System.Collections.Generic.Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0x9504 }
            }, new Vector3(35, -40), true);

            boxCard = gameObject.AddComponent<PaytableItem>();
            boxCard.Initiate(MonkeyAssetController.ME, MonkeyPatternGroups.MONKEY, new System.Collections.Generic.Dictionary<string, int>
            {
                { PaytableCard.IDLE_COLOR, 0x950089 }
            }, new Vector3(93, -40), true);
        }

        /// <summary>
        /// A pattern whose group matches none of the five ids is ignored.
        /// </summary>
        public void ClearMissing(Pattern p)
        {
            if (p.group.id == MonkeyPatternGroups.BINGO.id) bingoCards.ClearMissing(p);
            if (p.group.id == MonkeyPatternGroups.FUJI.id) crossCard.ClearMissing(p);
            if (p.group.id == MonkeyPatternGroups.YING_YANG.id) exCard.ClearMissing(p);
            if (p.group.id == MonkeyPatternGroups.MONKEY.id) boxCard.ClearMissing(p);
            if (p.group.id == MonkeyPatternGroups.JACKPOT.id) jackpotCards.ClearMissing(p);
        }

        public PaytableCard GetPaytableCard(Pattern p)
        {
            // Each check compares group ids, so it works even if the Pattern's group object is a
            // different instance from the static group.
            if (p.group.id == MonkeyPatternGroups.BINGO.id) return bingoCards.GetPaytableCard(p);
            if (p.group.id == MonkeyPatternGroups.FUJI.id) return crossCard.GetPaytableCard(p);
            if (p.group.id == MonkeyPatternGroups.YING_YANG.id) return exCard.GetPaytableCard(p);
            if (p.group.id == MonkeyPatternGroups.MONKEY.id) return boxCard.GetPaytableCard(p);
            if (p.group.id == MonkeyPatternGroups.JACKPOT.id) return jackpotCards.GetPaytableCard(p);

            new airong.error.ZalrotorException("UNKNOW PAYOUT CARD");
            // Any pattern outside the five groups yields null, so callers must handle a null card.
            return null;
        }

        public void Clear()
        {
            // Clear and ClearRound always reach all five items, in the same order.
            bingoCards.Clear(); crossCard.Clear(); exCard.Clear(); boxCard.Clear(); jackpotCards.Clear();
        }

        public void ClearRound()
        {
            bingoCards.ClearRound(); crossCard.ClearRound(); exCard.ClearRound(); boxCard.ClearRound(); jackpotCards.ClearRound();
        }
    }
}
