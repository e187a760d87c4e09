/*
 * Builds a gift box model with an animator under this object on wake, hidden, and shows it playing
 * its "Open" clip on request. The box and its animator controller both come from
 * BatAssetController. reset puts the box back in its start pose and hides it so Open can be played
 * again.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using DG.Tweening;
using UnityEngine;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.error;
using DG.Tweening.Core.Easing;

namespace com.zalrotor.zenmeria.bat.components.bonus.wheel
{
    public class GiftAnimation : ZENMERIAComponent
    {
        ZalrotorAnimator giftBox;

        public void Awake()
        {
            this.giftBox = AddGameObject(this.transform, "GiftBox", BatAssetController.ME, "GiftBox").gameObject.AddComponent<ZalrotorAnimator>();
            GameObjectUtils.AddShadersToObject(this.giftBox.transform, true);
            this.giftBox.Initiate(BatAssetController.ME.GetAsset<RuntimeAnimatorController>("GiftBoxAnimationController"));
            this.giftBox.transform.localRotation = Quaternion.Euler(new Vector3(0, -70, 0));
            this.giftBox.transform.localPosition = new Vector3(0, -2.6f, -2);
            this.giftBox.gameObject.SetActive(false);

        }

        public void reset()
        {
            // Same rotation and position as in Awake; keep both in step, or a replayed Open starts
            // from a different pose than the first.
            this.giftBox.transform.localRotation = Quaternion.Euler(new Vector3(0, -70, 0));
            this.giftBox.transform.localPosition = new Vector3(0, -2.6f, -2);
            this.giftBox.gameObject.SetActive(false);

        }

        public void Open()
        {
            // The box is activated before Play so the clip runs on a visible object.
            this.giftBox.gameObject.SetActive(true);
            this.giftBox.Play("Open");
          
        }

    }
}
