/*
 * The paytable of the bat game. Awake sets the panel sprites and adds five PaytableItems to this
 * object, one for each bat pattern group, each with its idle color and position. Calls about a
 * pattern go to the item whose group id matches. Clear and ClearRound go to all five items.
 */
using System.Collections.Generic;
using com.zalrotor.airong.error;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.components.paytable;
using com.zalrotor.zenmeria.engine;
using UnityEngine;

namespace com.zalrotor.zenmeria.bat.components.paytable {
	public class BatPaytable : ZalrotorComponent, Paytable {
		private readonly Vector3 JACKPOT_TEXT = new Vector3(-110, 12.3f);
		private readonly Vector3 JACKPOT_TEXT_VALUE = new Vector3(-105, -20);

		PaytableItem bingoCards, doubleCards, tripleCards, quadrupleCards, jackpotCards;

		public void Awake() {
			// GameObject.Find searches the whole scene by name and finds only active objects, so
			// the background must exist and be active when Awake runs.
			GameObject bg = GameObject.Find("PaytableBackground");
			bg.AddComponent<ZalrotorImage>().SetSprite(BatAssetController.ME.GetSprite("prizepanel1"), true);
			setChildSprite(this, "PrizePanel", BatAssetController.ME, "prizepanel2", true);

			jackpotCards = gameObject.AddComponent<PaytableItem>();
			// The jackpot item gets three positions: its card, its label text and its value text.
			jackpotCards.Initiate(BatAssetController.ME, BatPatternGroups.JACKPOT, new Dictionary<string, int> {
				{ PaytableCard.IDLE_COLOR, 0xDA2E00 }
			}, new[] { new Vector3(80, 40), JACKPOT_TEXT, JACKPOT_TEXT_VALUE });

			bingoCards = gameObject.AddComponent<PaytableItem>();
			bingoCards.Initiate(BatAssetController.ME, BatPatternGroups.BINGO, new Dictionary<string, int> {
				{ PaytableCard.IDLE_COLOR, 0x952B00 }
			}, new Vector3(-77, -40), true);

			// the cards of the bingos in a row show how many lines they take
			doubleCards = gameObject.AddComponent<PaytableItem>();
			doubleCards.Initiate(BatAssetController.ME, BatPatternGroups.DOUBLE_BINGO, new Dictionary<string, int> {
				{ PaytableCard.IDLE_COLOR, 0x5495 }
			}, new Vector3(-21, -40), false, 2);

			tripleCards = gameObject.AddComponent<PaytableItem>();
			tripleCards.Initiate(BatAssetController.ME, BatPatternGroups.TRIPLE_BINGO, new Dictionary<string, int> {
				{ PaytableCard.IDLE_COLOR, 0x9504 }
			}, new Vector3(35, -40), false, 3);

			quadrupleCards = gameObject.AddComponent<PaytableItem>();
			quadrupleCards.Initiate(BatAssetController.ME, BatPatternGroups.QUADRUPLE_BINGO, new Dictionary<string, int> {
				{ PaytableCard.IDLE_COLOR, 0x950089 }
			}, new Vector3(93, -40), false, 4);
		}

		/// <summary>
		/// Matches by group id rather than by reference. A pattern from any other group returns
		/// null.
		/// </summary>
		private PaytableItem GetItem(Pattern p) {
			if (p.group.id == BatPatternGroups.BINGO.id) return bingoCards;
			if (p.group.id == BatPatternGroups.DOUBLE_BINGO.id) return doubleCards;
			if (p.group.id == BatPatternGroups.TRIPLE_BINGO.id) return tripleCards;
			if (p.group.id == BatPatternGroups.QUADRUPLE_BINGO.id) return quadrupleCards;
			if (p.group.id == BatPatternGroups.JACKPOT.id) return jackpotCards;
			return null;
		}

		public void ClearMissing(Pattern p) {
			// A pattern from an unknown group is ignored here.
			GetItem(p)?.ClearMissing(p);
		}

		public PaytableCard GetPaytableCard(Pattern p) {
			PaytableItem item = GetItem(p);
			// Unlike ClearMissing, an unknown group throws here, because a card is required.
			if (item == null) throw new ZalrotorException("UNKNOW PAYOUT CARD");
			return item.GetPaytableCard(p);
		}

		public void Clear() {
			// All five items are created in Awake, so Clear and ClearRound must not run before it.
			bingoCards.Clear(); doubleCards.Clear(); tripleCards.Clear(); quadrupleCards.Clear(); jackpotCards.Clear();
		}

		public void ClearRound() {
			bingoCards.ClearRound(); doubleCards.ClearRound(); tripleCards.ClearRound(); quadrupleCards.ClearRound(); jackpotCards.ClearRound();
		}
	}
}
