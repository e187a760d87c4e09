/*
 * A bag prop that bobs in place, drops when tapped and then raises OnCollect, and can play an
 * opening clip. Awake builds the Bag child with its animator controller, hides it through reset,
 * and adds a button whose click starts the drop. Show makes it visible and starts bobbing. Open
 * plays "Open" and calls reset by name after 2.5 seconds to hide it again.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.siri.components.bonus.baloon;
using com.zalrotor.zenmeria.siri.controllers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{
    public class BagAnimation : ZENMERIAComponent
    {
        private ZalrotorAnimator bag;
        private ZalrotorButton btCollectPrize;
        public UnityAction OnCollect;

        public void Awake()
        {
            bag = AddGameObject(transform, 
                                "Bag", 
                                SiriAssetController.ME, 
                                "Bag")
                .gameObject.AddComponent<ZalrotorAnimator>();
            bag.transform.AddShadersToObject(true);
            bag.Initiate(SiriAssetController.ME.GetAsset<RuntimeAnimatorController>("BagAnimaController"), null);
            // reset needs bag, so it must come after bag is created.
            this.reset();
            
            btCollectPrize = gameObject.AddComponent<ZalrotorButton>();
            btCollectPrize.AddClickEvent(this.AnimateEnd);            
            btCollectPrize.Enable(false, 0.8f);
        }

        public void reset()
        {
            // The hidden start pose is at y -2.5, the same height AnimateEnd drops the bag to.
            bag.transform.localPosition = new Vector3(0, -2.5f, -0.5f);
            bag.transform.localRotation = Quaternion.Euler(new Vector3(10, 30, 10));
            bag.gameObject.SetActive(false);
        }

        public void Show()
        {
            bag.gameObject.SetActive(true);
            AnimateIdle();
        }

        private void AnimateIdle()
        {
            // Old tweens are killed first so the bob and drop tweens never stack on the same
            // transform.
            bag.gameObject.transform.DOKill();
            // Starting from reset's -2.5, this bobs between -2.5 and 0 every 2 seconds.
            bag.gameObject.transform.DOLocalMoveY(0, 2)
                                   .SetLoops(-1, LoopType.Yoyo);
        }

        private void AnimateEnd()
        {
            bag.gameObject.transform.DOKill();
            bag.gameObject.transform.DOLocalMoveY(-2.5f, .5f).OnComplete((() =>
                {
                    OnCollect?.Invoke();
                }));
        }

        public void Open()
        {
            bag.Play("Open", null);
            // Invoke looks the method up by the string "reset", so renaming reset makes this call
            // silently do nothing.
            Invoke("reset", 2.5f);
        }
    }
}
