/*
 * Shows mushrooms on chosen spots of an 11 by 11 grid and then reports those spots to the card.
 * DispatchPowerUp only stores the callback, and the visible work starts when NotifySpots arrives
 * with the spot list. Mushroom objects are pooled in mListMushrooms and repositioned on each call.
 * New ones are instantiated only when the list has fewer entries than the current spots. After 1.7
 * s, CompletePowerup inserts the spots into BatCardd, runs the callback and hides the component.
 * ResetMushrooms destroys the pool so the next call rebuilds it.
 */
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.components.card;
using com.zalrotor.zenmeria.bat.controllers;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.bat.components.powerup {
    public class PowerUpMushroom : ZalrotorComponent {
        private UnityAction mCallBackAction;

        private Vector3[,] mPowerUpPositions { get; set; }

        private readonly List<ZalrotorAnimator> mListMushrooms = new List<ZalrotorAnimator>();
        private List<int> mListSpots;

        public void Awake () {
            mListMushrooms.Clear();
            // One position per spot index from 0 to 120, stored as [index / 11, index % 11].
            mPowerUpPositions = new Vector3[11, 11];

            const float initialPosX = -9.6f;
            const float initialPosY = 5.7f;
            const float displacementX = 1.13f;
            const float displacementY = 1.0f;
            float posX = initialPosX;
            float posY = initialPosY;
            // Column j moves X right by 1.13 from -9.6, and row i moves Y down by 1.0 from 5.7.
            // All positions share Z = -4.
            for (int i = 0; i < 11; i++) {
                for (int j = 0; j < 11; j++) {
                    mPowerUpPositions[i, j] = new Vector3(posX, posY, -4f);
                    posX += displacementX;
                }
                posY -= displacementY;
                posX = initialPosX;
            }
        }

        public void DispatchPowerUp (UnityAction callback) {
            mCallBackAction = callback;
        }

        public void NotifySpots (List<int> spotsList) {
            gameObject.SetActive(true);
            // Kept so CompletePowerup can pass the same list to the card after the delay.
            mListSpots = spotsList;

            int index = 0;
            foreach (int slot in spotsList) {
                // The pool grows by one only when this spot's index has no mushroom yet. Earlier
                // mushrooms are reused.
                if (mListMushrooms.Count < (index + 1)) {
                    ZalrotorAnimator mushroom = Instantiate(BatAssetController.ME.GetAsset<GameObject>("MushroomPower")).AddComponent<ZalrotorAnimator>();
                    mushroom.transform.SetParent(transform);
                    GameObjectUtils.SetOrderInLayer(mushroom.transform, 50);

                    mListMushrooms.Add(mushroom);
                }
                mListMushrooms[index].gameObject.SetActive(true);
                // Each spot number must be 0 to 120. For example, spot 25 maps to [2, 3], which is
                // (-9.6 + 3 * 1.13, 5.7 - 2 * 1.0, -4) = (-6.21, 3.7, -4).
                mListMushrooms[index].transform.localPosition = mPowerUpPositions[slot / 11, slot % 11];
                index++;
            }

            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerMushroom"), 1f);
            Invoke("CompletePowerup", 1.7f);
        }

        private void CompletePowerup () {
            BatCardd.ME.InsertPowerUpMushroomSpots(mListSpots);
            // The callback is invoked without a null check, after the card has received the spots.
            mCallBackAction.Invoke();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys every pooled mushroom and empties the list, so the next NotifySpots
        /// instantiates fresh ones.
        /// </summary>
        public void ResetMushrooms() {
            Utils.log("ResetMushrooms " + mListMushrooms.Count);

            if(mListMushrooms.Count > 0) {
                foreach (ZalrotorAnimator mushroom in mListMushrooms) {
                    Destroy(mushroom.gameObject);
                }
            }
            mListMushrooms.Clear();
        }
    }
}
