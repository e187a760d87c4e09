/*
 * Creates a tilted marker model under this object, hidden. Show, after an optional delay,
 * activates it and slides it to world height 1.7.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.main;
using DG.Tweening;
using UnityEngine;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.bat.components.bonus.wheel
{
    public class MarkerAnimation : ZENMERIAComponent
    {

        ZENMERIAComponent marker;

        public void Awake()
        {
            this.marker = AddGameObject(this.transform, "Marker", BatAssetController.ME, "Marker").AddComponent<ZENMERIAComponent>();
            // reset sets the start pose and hides the marker before the shader pass.
            this.reset();

            GameObjectUtils.AddShadersToObject(this.marker.transform, true);


        }

        public void reset()
        {
            this.marker.transform.localPosition = new Vector3(0, 0f, -1);
            this.marker.transform.localRotation = Quaternion.Euler(new Vector3(-48, 42f, -19f));
            this.marker.gameObject.SetActive(false);
        }

        public void Show(float delay = 0f)
        {
            // Invoke looks ShowMarker up by name, so a rename breaks this silently.
            Invoke("ShowMarker", delay);
        }

        private void ShowMarker()
        {
            // The target is world Y 1.7, not local. From local Y 0 under a parent at world 0, the
            // marker rises 1.7 units in 0.5 s.
            marker.transform.DOMoveY(1.7f, 0.5f);
            this.marker.gameObject.SetActive(true);
        }

    }
}
