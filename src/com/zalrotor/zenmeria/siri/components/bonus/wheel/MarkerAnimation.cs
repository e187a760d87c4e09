/*
 * Shows a tilted marker model after a delay: Awake builds it and hides it in its start pose, and
 * Show schedules its appearance, rising to world y 1.7 over half a second.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.siri.controllers;
using DG.Tweening;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{
    public class MarkerAnimation : ZENMERIAComponent
    {
        private ZENMERIAComponent marker;

        public void Awake()
        {
            marker = AddGameObject(transform, "Marker", SiriAssetController.ME, "Marker").AddComponent<ZENMERIAComponent>();

            reset();
            GameObjectUtils.AddShadersToObject(marker.transform, true);
        }

        public void reset()
        {
            marker.transform.localPosition = new UnityEngine.Vector3(0, 0, -1);
            marker.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-48f, 42f, -19f));
            marker.gameObject.SetActive(false);
        }

        public void Show(float delay = 0f)
        {
            // Invoke takes the delay in seconds and finds ShowMarker by name; nameof keeps that
            // name in step with a rename.
            Invoke(nameof(ShowMarker), delay);
        }

        private void ShowMarker()
        {
            marker.transform.DOMoveY(1.7f, 0.5f);
            marker.gameObject.SetActive(true);
        }
    }
}
