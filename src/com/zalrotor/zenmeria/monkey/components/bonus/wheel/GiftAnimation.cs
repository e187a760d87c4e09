/*
 * Builds and drives a hidden animated gift box for the prize wheel. Awake loads the box, attaches
 * a ZalrotorAnimator with its controller, poses it and hides it; Open reveals it and plays the
 * "Open" state; reset restores the hidden starting pose so it can be opened again.
 */
using UnityEngine;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.controllers;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
    public class GiftAnimation : ZENMERIAComponent
    {
        ZalrotorAnimator giftBox;

        public void Awake()
        {
            // Awake must run before reset or Open, since both dereference giftBox.
            giftBox = AddGameObject(transform, "GiftBox",
                MonkeyAssetController.ME, "GiftBox").gameObject.AddComponent<ZalrotorAnimator>();
            
            GameObjectUtils.AddShadersToObject(giftBox.transform, true);

            giftBox.Initiate(MonkeyAssetController.ME.GetAsset<RuntimeAnimatorController>("GiftBoxAnimationController"), null);

            giftBox.transform.localRotation = Quaternion.Euler(new Vector3(0, -70, 0));
            giftBox.transform.localPosition = new Vector3(0, -2.6f, -2);


            giftBox.gameObject.SetActive(false);
        }
        
        public void reset() {
            // These pose values repeat the ones set in Awake, so change both places together.
            giftBox.transform.localRotation = Quaternion.Euler(new Vector3(0, -70, 0));
            giftBox.transform.localPosition = new Vector3(0, -2.6f, -2);


            giftBox.gameObject.SetActive(false);
        }

        public void Open()
        {
            giftBox.gameObject.SetActive(true);
            giftBox.Play("Open");
        }
    }
}
