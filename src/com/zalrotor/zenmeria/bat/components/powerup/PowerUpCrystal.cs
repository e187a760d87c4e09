/*
 * Plays the crystal power-up: a start animation, then the caller's callback when that animation
 * finishes, plus an explosion with sound on each card cell where a crystal is collected. Awake
 * loads the animator and a hidden explosion particle and precomputes one explosion position per
 * card cell. DispatchPowerUp stores the callback and starts the animation. collectCrystal can then
 * be called for each collected cell, and EndCrystal plays the closing animation. Awake must run
 * before the other calls, because they read the fields it sets.
 */
using com.zalrotor.airong.ds;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.components.card;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.engine;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.bat.components.powerup {
    public class PowerUpCrystal : ZalrotorComponent {
        /// <summary>
        /// Z depth given to every explosion position.
        /// </summary>
        private const int Z_EXPLOSION = 55;
        private ZalrotorAnimator mCrystal;
        private ZalrotorParticle mExplosion;
        private UnityAction mCallBackAction;

        /// <summary>
        /// Indexed [row, column] with the same indices a BingoTuple carries. It is sized 5 by 5, so
        /// the card's width and height must not exceed 5.
        /// </summary>
        private Vector3[,] mVectorCrystalPositions;

        public void Awake () {
            mCrystal = TransformChildAddComponent<ZalrotorAnimator>(this, "CrystalStart");
            mCrystal.Initiate(BatAssetController.ME.GetAsset<RuntimeAnimatorController>("CrystalAnim"));
            GameObjectUtils.SetOrderInLayer(mCrystal.transform, 50);

            mExplosion = Instantiate(BatAssetController.ME.GetAsset<GameObject>("ExplosionWinCrystal")).AddComponent<ZalrotorParticle>();
            mExplosion.Initiate(transform, 50);
            mExplosion.gameObject.SetActive(false);

            mVectorCrystalPositions = new Vector3[5, 5];
            float initialPosX = -9.4f;
            float initialPosY = 5.3f;
            float displacementX = 4.67f;
            float displacementY = 4.3f;


            // X advances by displacementX with each column j and goes back to -9.4 for each row,
            // while Y drops by displacementY for each row i. For example, [1, 2] becomes (-9.4 + 2
            // * 4.67, 5.3 - 4.3, 55) = (-0.06, 1.0, 55).
            for (int i = 0; i < BatCardd.ME.width; i++) {
                for (int j = 0; j < BatCardd.ME.height; j++) {
                    mVectorCrystalPositions[i, j] = new Vector3(initialPosX, initialPosY, Z_EXPLOSION);
                    initialPosX += displacementX;
                }
                initialPosX = -9.4f;
                initialPosY -= displacementY;
            }
        }

        public void DispatchPowerUp (UnityAction callback) {
            mCallBackAction = callback;
            gameObject.SetActive(true);
            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerCrystal2"), 1f);
            // CompletePowerUp runs when "CrystalStart" finishes, so the caller resumes only after
            // the start animation.
            mCrystal.Play("CrystalStart", CompletePowerUp);

        }

        /// <summary>
        /// The coins argument is not read. Only the tuple matters, and it picks the grid cell where
        /// the single shared explosion is moved and replayed.
        /// </summary>
        public void collectCrystal (int coins, BingoTuple tuple) {
            Utils.print("COLLECT CRYSTAL CALLED");
            mExplosion.transform.localPosition = mVectorCrystalPositions[tuple.first, tuple.second];
            mExplosion.gameObject.SetActive(true);
            mExplosion.PlayParticles();
            SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerCrystal"), 1f);
        }

        /// <summary>
        /// Skips the call when DispatchPowerUp was given a null callback.
        /// </summary>
        private void CompletePowerUp () {
            if (mCallBackAction != null)
                mCallBackAction();
        }

        public void EndCrystal () {
            mCrystal.Play("CrystalEnd");
        }
    }
}
