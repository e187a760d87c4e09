/*
 * Manages one animated case model under this object. Awake loads it, adds shaders and hands it its
 * controller; reset hides it in a fixed tilted pose; Open shows it and plays its Open state.
 */
using UnityEngine;

using DG.Tweening;

using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.utils;


namespace com.zalrotor.zenmeria.bat.components.bonus.wheel
{
    public class CaseAnimation : ZENMERIAComponent
    {
        private ZalrotorAnimator casee;

        public void Awake()
        {
            this.casee = this.AddGameObject(transform, "Case", BatAssetController.ME, "Case").gameObject.AddComponent<ZalrotorAnimator>();
            GameObjectUtils.AddShadersToObject(this.casee.transform, true);
            this.casee.Initiate(BatAssetController.ME.GetAsset<RuntimeAnimatorController>("CaseAnimationController"), null);
            this.reset();
        }

        public void reset()
        {
            this.casee.transform.localPosition = new Vector3(0, -2, 0);
            // Root motion is on so the Open animation can move the model away from this start
            // pose; reset brings it back.
            this.casee.current.applyRootMotion = true;
            this.casee.transform.localRotation = Quaternion.Euler(new Vector3(-26f, 54f, -19f));
            this.casee.gameObject.SetActive(false);
        }

        public void Open()
        {
            this.casee.gameObject.SetActive(true);
            this.casee.Play("Open", null);
        }
    }
}
