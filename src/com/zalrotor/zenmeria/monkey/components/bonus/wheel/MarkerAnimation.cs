/*
 * Shows a marker model that rises after an optional delay; reset places it at local (0, 0, -1)
 * with a fixed tilt and hides it, so each Show starts from the same pose.
 */
using UnityEngine;
using DG.Tweening;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
    public class MarkerAnimation : ZENMERIAComponent
    {
        ZENMERIAComponent marker;

        public void Awake()
        {
            marker = AddGameObject(transform, "Marker",
                MonkeyAssetController.ME, "Marker").AddComponent<ZENMERIAComponent>();

            reset();

            GameObjectUtils.AddShadersToObject(marker.transform, true);
        }

        public void reset() {
            marker.transform.localPosition = new Vector3(0, 0, -1);
            marker.transform.localRotation = Quaternion.Euler(new Vector3(-48, 42, -19));
            marker.gameObject.SetActive(false);
        }

        public void Show(float delay = 0)
        {
            // Invoke finds ShowMarker by its name string, so that method must keep this exact
            // name.
            Invoke("ShowMarker", delay);
        }

        void ShowMarker()
        {
            // Rises to world Y 1.7 over half a second, unlike the local pose set in reset.
            marker.transform.DOMoveY(1.7f, 0.5f);
            marker.gameObject.SetActive(true);
        }
    }
}
