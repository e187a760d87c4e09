/*
 * Shows a key model that rises into view after an optional delay; reset puts it back at local Y -1
 * and hides it, ready for the next Show.
 */
using UnityEngine;
using DG.Tweening;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.controllers;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
    public class KeyAnimation : ZENMERIAComponent
    {
        ZENMERIAComponent keyy;
        public void Awake()
        {
            keyy = AddGameObject(transform, "Key",
                 MonkeyAssetController.ME, "KeyModel").AddComponent<ZENMERIAComponent>();

            reset();

            GameObjectUtils.AddShadersToObject(keyy.transform, true);
        }

        public void reset()
        {
            keyy.transform.localPosition = new Vector3(0, -1, 0);
            keyy.gameObject.SetActive(false);
        }

        public void Show(float delay = 0)
        {
            // Invoke looks the method up by its name string, so renaming ShowMarker breaks this
            // call without a compile error; delay is in seconds.
            Invoke("ShowMarker", delay);
        }

        void ShowMarker()
        {
            // The target Y of 0 is in world space, while reset positions the key in local space.
            keyy.transform.DOMoveY(0, 0.5f);
            keyy.gameObject.SetActive(true);
        }
    }
}
