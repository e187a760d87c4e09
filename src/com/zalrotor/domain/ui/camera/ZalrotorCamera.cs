/*
 * Singleton camera effects: a brief flash, shown by enabling the main camera's "flash" child
 * sprite, and a positional shake of Camera.main. Initiate must run first to find that child and
 * hide it.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.profiles;
using UnityEngine;
using DG.Tweening;

namespace com.zalrotor.domain.ui.camera {
    public class ZalrotorCamera : ZalrotorSingleton<ZalrotorCamera> {

        private SpriteRenderer flashCamera;
        private Camera mainCamera;

        public void Initiate (Camera mainCamera) {
            this.flashCamera = (SpriteRenderer) mainCamera.transform.FindChild ("flash").gameObject.GetComponent <SpriteRenderer>();
            this.RemoveFlash ();
        }

        public void DispatchFlash() {
            this.flashCamera.gameObject.SetActive (true);
            // Invoke calls RemoveFlash by name after 0.06 seconds, so renaming that method breaks
            // the flash.
            base.Invoke ("RemoveFlash", 0.06f);
        }

        public void DispatchShake() {
            Utils.log ("DispatchShake");
            Camera.main.transform.DOShakePosition (0.6f, 1, 10, 90);     
        }

        private void RemoveFlash () {
            this.flashCamera.gameObject.SetActive (false);
        }
    }
}
