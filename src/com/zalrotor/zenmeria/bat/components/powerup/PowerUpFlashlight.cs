/*
 * Runs the flashlight power-up. The player picks one of four flashlight buttons, and a bat then
 * flies to the card cell of the number this produces. DispatchPowerUp stores the callback, shows
 * the buttons the current FlashlightPowerUp allows, and prompts the player. A click goes to
 * ChooseFlashlight, which locks the buttons and hands the index to BatPowerUpController. The
 * controller is expected to answer through notifyDraw with the drawn number. notifyDraw marks the
 * matching slot and shows the bat. After fixed delays, CompletePowerUp fires the callback and
 * Deactivate hides everything.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.components.card;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.engine.powerups;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.components.card;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.bat.components.powerup {
    public class PowerUpFlashlight : ZalrotorComponent {
        private ZalrotorButton mLight1;
        private ZalrotorButton mLight2;
        private ZalrotorButton mLight3;
        private ZalrotorButton mLight4;
        private List<ZalrotorButton> mListLights;
        private ZalrotorAnimator mBat;
        private ZalrotorAnimator mAnimator;

        private UnityAction mCallBackAction;
        /// <summary>
        /// Bat target per card cell, indexed [row, column]. It is sized 5 by 5 and filled only up
        /// to the card's width and height.
        /// </summary>
        private Vector3[,] mVectorBatPositions;
        private GameObject lightRay;

        /// <summary>
        /// Indexed by the same 0 to 3 value that each button passes to ChooseFlashlight.
        /// </summary>
        private readonly String[] flashlightAnimas = {
            "FlashlightPowerEnd1",
            "FlashlightPowerEnd2",
            "FlashlightPowerEnd3",
            "FlashlightPowerEnd4"
        };

        public void Awake () {
            mAnimator = GameObjectAddComponent<ZalrotorAnimator>("Flashlights");
            mAnimator.Initiate(BatAssetController.ME.GetAsset<RuntimeAnimatorController>("FlashlightPower"));

            mBat = Instantiate(BatAssetController.ME.GetAsset<GameObject>("Bat")).AddComponent<ZalrotorAnimator>();
            mBat.transform.SetParent(transform);
            mBat.Initiate(BatAssetController.ME.GetAsset<RuntimeAnimatorController>("Bat"));
            mBat.gameObject.SetActive(false);

            // Button fields, child names and indices don't follow the same order. "Flashlight2"
            // sends 0, "Flashlight1" sends 1, "Flashlight4" sends 2 and "Flashlight3" sends 3.
            // mListLights must keep the mLight1 to mLight4 order so that list positions match
            // these indices.
            mLight1 = TransformChildAddComponent<ZalrotorButton>(transform.Find("Flashlights"), "Flashlight2");
            mLight1.AddClickEvent(() => ChooseFlashlight(0));

            mLight2 = TransformChildAddComponent<ZalrotorButton>(transform.Find("Flashlights"), "Flashlight1");
            mLight2.AddClickEvent(() => ChooseFlashlight(1));

            mLight3 = TransformChildAddComponent<ZalrotorButton>(transform.Find("Flashlights"), "Flashlight4");
            mLight3.AddClickEvent(() => ChooseFlashlight(2));

            mLight4 = TransformChildAddComponent<ZalrotorButton>(transform.Find("Flashlights"), "Flashlight3");
            mLight4.AddClickEvent(() => ChooseFlashlight(3));

            mListLights = new List<ZalrotorButton> { mLight1, mLight2, mLight3, mLight4 };
            lightRay = transform.Find("Flashlights/LightRay").gameObject;

            mVectorBatPositions = new Vector3[5, 5];

            float initialPosX = -2.2f;
            float initialPosY = 0.19f;
            float displacementX = 2.1f;
            float displacementY = 2f;

            // Column j moves X right by 2.1 from -2.2, and row i moves Y down by 2 from 0.19. For
            // example, [2, 3] becomes (-2.2 + 3 * 2.1, 0.19 - 2 * 2, 0) = (4.1, -3.81, 0).
            for (int i = 0; i < BatCardd.ME.width; i++) {
                for (int j = 0; j < BatCardd.ME.height; j++) {
                    mVectorBatPositions[i, j] = new Vector3(initialPosX, initialPosY, 0f);
                    initialPosX += displacementX;
                }
                initialPosX = -2.2f;
                initialPosY -= displacementY;
            }
        }

        public void DispatchPowerUp (UnityAction callback) {
            mCallBackAction = callback;

            // The cast requires the controller's current power-up to be a FlashlightPowerUp. The
            // returned indices choose which of mListLights are shown.
            List<int> listFlashlights = ((FlashlightPowerUp)BatPowerUpController.ME.powerup).retrieveAvailableFlashlights();

            gameObject.SetActive(true);
            mAnimator.enabled = true;
            mAnimator.PlayFromBeginning("FlashlightPowerStart");
            EnableButtons(listFlashlights);
            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerFlashLight1"), 1f);
            BatView.ME.instructionsComp.infoHeader.ActiveHeader(Dictio.ME.Upper("ChooseFlashlight"), 0xe74acc , 0);
        }

        /// <summary>
        /// A null list enables all four buttons. Otherwise only the listed indices are enabled, and
        /// every entry must be 0 to 3. Buttons left out keep their previous active state.
        /// </summary>
        private void EnableButtons (List<int> list = null) {
            if (list == null) {
                foreach (ZalrotorButton light in mListLights) { light.Enable(false, delay: 0.8f); light.gameObject.SetActive(true); }
            } else {
                foreach (int index in list) { mListLights[index].Enable(false, delay: 0.8f); mListLights[index].gameObject.SetActive(true); }
            }
        }

        private void DisableButtons () {
            foreach (ZalrotorButton light in mListLights)
                light.Disable();
        }

        private void ChooseFlashlight (int index) {
            BatView.ME.instructionsComp.infoHeader.DesactiveHeader();
            DisableButtons();
            // Even indices give the bat an X scale of 1 and odd indices give -1, which mirrors it.
            // Y and Z scale are kept.
            mBat.transform.localScale = new Vector3(index % 2 == 0 ? 1f : -1f, mBat.transform.localScale.y,
                mBat.transform.localScale.z);
            mAnimator.Play(flashlightAnimas[index]);
            // The chosen index is forwarded so the controller can produce the draw that later
            // arrives in notifyDraw.
            BatPowerUpController.ME.callPowerUp(index);
            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerFlashLight2"), 1f);
        }

        /// <summary>
        /// Scans the full 5 by 5 card for slots whose number equals the draw. Each match is set to
        /// Clicked and marked, and the bat goes to the last match found. If nothing matches,
        /// showPosition stays at the origin and the bat appears there.
        /// </summary>
        public void notifyDraw (BatDraw draw) {
            Vector3 showPosition = new Vector3();
            BatDraw currentDraw = draw;
            for (int i = 0; i < 5; i++) {
                for (int j = 0; j < 5; j++) {
                    if (BatCardd.ME.slotList[i, j].number == currentDraw.number) {
                        BatCardd.ME.slotList[i, j].State = CarddSlot.SlotState.Clicked;
                        BatCardd.ME.slotList[i, j].MarkSlot(currentDraw, true, 1.8f);
                        showPosition = mVectorBatPositions[i, j];
                    }
                }
            }

            mBat.gameObject.SetActive(true);
            mBat.transform.localPosition = new Vector3(showPosition.x, showPosition.y, 0f);
            mBat.Play("BatFly");
            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerFlashLight3"), 1f);

            // The bat gets 2.5 s to fly before the lights are hidden and the callback runs.
            Invoke("CompletePowerUp", 2.5f);
        }

        private void CompletePowerUp () {
            foreach (ZalrotorButton light in mListLights) { light.gameObject.SetActive(false); }
            DisableButtons();
            // This runs without a null check, so DispatchPowerUp must have been given a non-null
            // callback.
            mCallBackAction.Invoke();
            // The caller's callback runs first. The flashlight animator, light ray and object are
            // switched off one second later.
            Invoke("Deactivate", 1f);
        }

        private void Deactivate () {
            mAnimator.enabled = false;
            lightRay.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
