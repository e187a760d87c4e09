/*
 * Creates a hidden key model under this object. Show, after an optional delay, activates it and
 * slides it up to world height 0.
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
    public class KeyAnimation : ZENMERIAComponent
    {

        ZENMERIAComponent keyy;

        public void Awake()
        {
            this.keyy = AddGameObject(this.transform, "Key", BatAssetController.ME, "KeyModel").AddComponent<ZENMERIAComponent>();
            // reset runs before shaders are added, so the key starts hidden at local Y -1.
            this.reset();

            GameObjectUtils.AddShadersToObject(this.keyy.transform, true);


        }

        public void reset()
        {
            this.keyy.transform.localPosition = new Vector3(0, -1.0f, 0);
            this.keyy.gameObject.SetActive(false);
        }

        public void Show(float delay = 0f)
        {
            // Invoke finds ShowMarker by name, so renaming that method breaks Show without a
            // compile error.
            Invoke("ShowMarker", delay);
        }

        private void ShowMarker()
        {
            // DOMoveY targets world Y while reset sets local Y. With the parent at world Y 0 the
            // key rises from -1 to 0 over 0.5 s.
            keyy.transform.DOMoveY(0, 0.5f);
            this.keyy.gameObject.SetActive(true);
        }

    }
}
