/*
 * Coordinates five column spiders for the spider power-up and counts how many are currently on
 * screen. Awake creates one hidden spider per column. NotifySpiderColumn shows the spider for a
 * column, and one second later runs the callback stored by DispatchPowerUp. NotifySpiderDraw marks
 * card slots for drawn numbers, plays the matching spiders' end animations and pauses the round.
 * After 1.8 s, CompleteDraw unpauses the round and hides the component once no spiders remain.
 * RemoveAllSpiders sends every visible spider off screen and resets the count.
 */
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.components.card;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.components.card;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.bat.components.powerup {
    public class PowerupSpiderComp : ZalrotorComponent  {
        public int activeSpiders {
            get { return mActiveSpiders; }
        }

        /// <summary>
        /// Increased once per NotifySpiderColumn and decreased once per NotifySpiderDraw, however
        /// many draws that call carries. RemoveAllSpiders resets it to 0.
        /// </summary>
        private int mActiveSpiders;
        private UnityAction mCallBackAction;
        private PowerUpSpider[] mListSpiders;

        public void Awake () {
            mListSpiders = new PowerUpSpider[5];

            for (int i = 0; i < 5; i++) {
                PowerUpSpider spider = Instantiate (BatAssetController.ME.GetAsset<GameObject> ( "SpiderPower")).AddComponent<PowerUpSpider>();
                spider.transform.SetParent (this.transform);
                spider.transform.localPosition = new Vector3 (0.0f, 3.9f, -6f);
                GameObjectUtils.SetOrderInLayer(spider.transform, 50);

                // SetSpiderColumn also plays the spider sound, so it is heard for each spider
                // created here.
                spider.SetSpiderColumn (i);
                mListSpiders [i] = spider;
                spider.gameObject.SetActive (false);
            }
        }

        public void DispatchPowerUp (UnityAction callbackAction) {
            mCallBackAction = callbackAction;
            gameObject.SetActive (true);
        }

        public void NotifySpiderColumn(int column) {
            Utils.print ("SHOW SPIDERS: " + column) ;
            // The spider for this column is restarted from its start animation even if it is
            // already showing, and the count still goes up.
            mActiveSpiders++;
            mListSpiders [column].InitiateSpider();
            // The stored callback runs one second later without a null check, so DispatchPowerUp
            // must come first.
            Invoke ("CompletePowerUp", 1f);
        }

        public void NotifySpiderDraw(List<BatDraw> batDraws) {
            Utils.print("NOTIFY SPIDERS: " + batDraws);
            mActiveSpiders--;
            // Paused here and unpaused in CompleteDraw, so each call needs its delayed
            // CompleteDraw to resume the round.
            BatRoundController.ME.PauseRoundForPowerUp();

            foreach (BatDraw draw in batDraws) {
                for (int i = 0; i < 5; i++) {
                    for (int j = 0; j < 5; j++) {
                        if (BatCardd.ME.slotList [i, j].number == draw.number) {
                            // The slot at row i and column j sends the spider of column j into the
                            // end animation for row i.
                            mListSpiders [j].MarkSlotAnim (i);

                            BatCardd.ME.slotList [i, j].State = CarddSlot.SlotState.Clicked;
                            BatCardd.ME.slotList [i, j].MarkSlot (draw, true, 0.8f);
                            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerSpider2"), 1f);
                        }
                    }
                }
            }
            Invoke("CompleteDraw", 1.8f);
        }

        void CompleteDraw() {
            // The container stays visible while other spiders are still counted as active.
            if (mActiveSpiders == 0)
                gameObject.SetActive (false);

            BatRoundController.ME.UnpauseForPowerUp();
        }

        private void CompletePowerUp () {
            mCallBackAction.Invoke();
        }

        public void RemoveAllSpiders() {
            foreach ( PowerUpSpider c in mListSpiders) {
                // Only spiders currently active and enabled play the exit animation.
                if (!c.isActiveAndEnabled)
                    continue;

                c.LeaveScreen ();
            }
            mActiveSpiders = 0;
            // The container is hidden 2.5 s later, which gives the exit animations time to play.
            Invoke("HideScreen", 2.5f);
        }

        void HideScreen () {
            gameObject.SetActive (false);
        }
    }
}
