/*
 * Builds and manages the four-slot column of time-bonus rows. createList fills the empty slots
 * with rows that slide in from the left. CollectBonus handles a collect press: it marks the READY
 * rows as collected, animates them out, drops them from the list and renumbers the rest. After the
 * exit animations, ReorganizeList reports the collection to BonusController and slides the
 * remaining rows up.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.bonus;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.popup.timebonus
{
    public class TimeBonusList : ZENMERIAComponent
    {
        /// <summary>
        /// Vertical step between rows. Row i sits at y = -15 + i * -124, so rows 0 to 3 sit at -15,
        /// -139, -263 and -387.
        /// </summary>
        private const int BIG_Y_DIST = -124;

        private GameObject mBigItensHolder;

        /// <summary>
        /// Live rows in display order. Each row's Index matches its position here, and the first
        /// entry is the only one that can show the collect button.
        /// </summary>
        internal List<TimeBonusBigItem> ListItens;
        internal TimeBonusBigItem potItem;

        public void Awake()
        {
            transform.FindChild("Border").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("daily_base1"), true);
            transform.FindChild("TitleText").gameObject.AddComponent<ZalrotorText>().text = Dictio.ME.Get("timeBonus").ToUpper();

            mBigItensHolder = transform.FindChild("ItensHolder").gameObject;

            ListItens = new List<TimeBonusBigItem>();
        }

        /// <summary>
        /// Adds rows only for slots from the current count up to 4. With two rows left, only slots
        /// 2 and 3 are created, from bonus.moneys[2] and [3]. Each new row starts at x = -550 and
        /// slides to x = -2, 0.2 s after the row above it.
        /// </summary>
        public void createList(Bonus bonus)
        {
            GameObject mPrefab = CommonAssetController.ME.GetAsset<GameObject>("TimeBonusBigItem");
            for (int i = ListItens.Count; i < 4; i++)
            {
                GameObject newItem = Instantiate(mPrefab);
                newItem.transform.SetParent(mBigItensHolder.transform);
                newItem.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ONE;
                newItem.transform.localPosition = new Vector3(-550, -15 + i * BIG_Y_DIST, 0);
                newItem.transform.DOLocalMoveX(-2, 0.5f).SetDelay(i * 0.2f);
                TimeBonusBigItem newBigBonus = newItem.AddComponent<TimeBonusBigItem>();
                newBigBonus.Index = i;
                // Every row shares this handler. The handler does not care which row was pressed
                // and collects all READY rows.
                newBigBonus.ButtonCollectHandler = CollectBonus;
                newBigBonus.Initiate(bonus.moneys[i], bonus.secondsToGo(i), bonus.isPot(i));
                ListItens.Add(newBigBonus);
            }
        }

        /// <summary>
        /// Collects every READY row. Rows leave to x = 550, each 0.2 s later than the row above.
        /// delay ends up based on the last READY index: with rows 0 and 1 ready, delay = 0.8 + 0.6
        /// * 1 = 1.4, so ReorganizeList runs after 2.4 s.
        /// </summary>
        public void CollectBonus()
        {
            int collectedCount = 0;
            float delay = 0;
            for (int i = 0; i < ListItens.Count; i++)
            {
                TimeBonusBigItem bonusItem = ListItens[i];
                if (bonusItem.State == TimeBonusBigItem.BonusState.READY)
                {
                    collectedCount++;
                    delay = 0.8f + 0.6f * i;
                    bonusItem.State = TimeBonusBigItem.BonusState.COLLECTED;
                    if (bonusItem.isPot)
                    {
                        // The pot exit has two legs, 0.727 s to x = 400 and then 0.273 s to x =
                        // 550, which add up to the 1 s of a plain row's exit. The second leg
                        // starts where the diamond is hidden.
                        DOTween.Sequence()
                            .Append(bonusItem.transform
                                .DOLocalMoveX(400, 0.727f)
                                .SetEase(Ease.Linear)
                                .SetDelay(0.8f + 0.2f * i))
                            .AppendCallback(delegate
                            {
                                if (bonusItem.mDiamond)
                                    bonusItem.mDiamond.SetActive(false);
                            })
                            .Join(bonusItem.transform
                                .DOLocalMoveX(550, 0.273f)
                                .SetEase(Ease.OutQuad));
                        potItem = bonusItem;
                        // Only one pot can be pending at a time, because a later pot collected in
                        // the same pass replaces potItem.
                        Invoke("ClearPot", 1.8f);
                    }
                    else
                    {
                        SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>(bonusItem.collectSound));
                        bonusItem.transform.DOLocalMoveX(550, 1)
                            .SetEase(Ease.OutQuad)
                            .SetDelay(0.8f + 0.2f * i);
                    }

                }
            }
            Invoke("ReorganizeList", 1 + delay);
            // Removes the first collectedCount entries, so the READY rows must be the leading ones
            // in the list for the right rows to be removed. The remaining rows are renumbered from
            // 0 straight away, before they move.
            ListItens.RemoveRange(0, collectedCount);
            for (int i = 0; i < ListItens.Count; i++) ListItens[i].Index = i;
        }

        private void ClearPot()
        {
            potItem.ClearDiamond();
            potItem = null;
        }

        /// <summary>
        /// Reports the collection to BonusController, then slides each remaining row to the slot
        /// for its new index. Only the row now at index 0 checks its collect button, after its move
        /// finishes.
        /// </summary>
        private void ReorganizeList()
        {
            BonusController.ME.collect();
            for (int i = 0, length = ListItens.Count; i < length; i++)
            {
                if (i == 0)
                {
                    // Copies the loop variable so the completion callback uses this row's index
                    // and not the value i has when the tween ends.
                    int index = i;
                    ListItens[i].transform
                        .DOLocalMoveY(-15 + i * BIG_Y_DIST, 0.5f)
                        .SetDelay(i * 0.2f)
                        .OnComplete(() =>
                        {
                            ListItens[index].VerifyCollectButton();
                        });
                }
                else
                {
                    ListItens[i].transform
                        .DOLocalMoveY(-15 + i * BIG_Y_DIST, 0.5f)
                        .SetDelay(i * 0.2f);
                }
            }
        }
    }
}
