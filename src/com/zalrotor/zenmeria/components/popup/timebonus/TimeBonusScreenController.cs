/*
 * Sets up and runs the time-bonus screen. Initiate requests bonus data, builds the list, the balls
 * and the diamond prize, and subscribes to the main object's updateTimeBonus event. Each update
 * refreshes the balls, waits for ball draws to fill any empty slots, and then fills the list. A
 * finished pot slot first plays the diamond reveal. OnDestroy removes the subscription and
 * destroys the separately created prize object.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.bonus;
using com.zalrotor.zenmeria.main;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.popup.timebonus
{
    public class TimeBonusScreenController : SecondaryScreenController
    {
        private TimeBonusList mTimeBonusList;
        private TimeBonusBalls mTimeBonusBalls;

        private Bonus updateBonus;
        private TimeBonusDiamondPrize diamondPrize;

        public void Awake()
        {
        }

        public override void Initiate(Carry carry)
        {
            BonusController.ME.request();

            transform.FindChild("Background").FindChild("BgTop").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgtime2"), false);
            transform.FindChild("Background").FindChild("BgBottom").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bgtime1"), false);

            mTimeBonusList = transform.FindChild("TimeBonusList").gameObject.AddComponent<TimeBonusList>();
            mTimeBonusBalls = transform.FindChild("TimeBonusBalls").gameObject.AddComponent<TimeBonusBalls>();

            // Instantiated without a parent, so it is not destroyed together with this screen.
            // OnDestroy removes it explicitly.
            diamondPrize = Instantiate(CommonAssetController.ME.GetAsset<GameObject>("TimeBonusDiamondHolder")).AddComponent<TimeBonusDiamondPrize>();

            ZENMERIAMain.ME.updateTimeBonus += UpdateTimeBonusList;
        }

        /// <summary>
        /// The first update builds the list at once. A later update with a different Bonus object
        /// first draws one ball per empty slot. With one row left, that is 3 balls, which delays
        /// SetList by 1.5 s.
        /// </summary>
        public void UpdateTimeBonusList(Bonus bonus)
        {
            mTimeBonusBalls.InitiateBonus(bonus);
            float delay = 0;
            if (updateBonus != null && updateBonus != bonus)
            {
                mTimeBonusBalls.GetRandomBall(4 - mTimeBonusList.ListItens.Count);
                delay = 0.5f * (4 - mTimeBonusList.ListItens.Count);
            }

            updateBonus = bonus;

            Invoke("SetList", delay);
        }

        /// <summary>
        /// Reads updateBonus when it runs, so a newer update that arrives during the delay replaces
        /// the data used.
        /// </summary>
        private void SetList()
        {
            if (updateBonus == null) return;

            for (int i = 0; i < updateBonus.moneys.Count; i++)
            {
                // Looks for a pot slot whose countdown is under one second. The first one found
                // plays the reveal. The list is filled 5.5 s after the reveal starts, and return
                // stops a second reveal or an immediate fill.
                if (!updateBonus.isPot(i) || updateBonus.secondsToGo(i) >= 1) continue;

                DOTween.Sequence()
                    .AppendInterval(0.3f)
                    .AppendCallback(() => diamondPrize.ShowBonus())
                    .AppendInterval(5.2f + 0.3f)
                    .AppendCallback(() => mTimeBonusList.createList(updateBonus));

                return;
            }

            mTimeBonusList.createList(updateBonus);
        }

        /// <summary>
        /// Unsubscribes so the main object's event no longer points at a destroyed screen.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            ZENMERIAMain.ME.updateTimeBonus -= UpdateTimeBonusList;

            if (diamondPrize != null)
            {
                Destroy(diamondPrize.gameObject);
            }
        }
    }
}
