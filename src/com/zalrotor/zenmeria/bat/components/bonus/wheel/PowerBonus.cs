/*
 * Shows a power-up model, loaded by asset name, as a clickable prize that bobs until it is
 * clicked. A click drops it and raises OnCollect. Show builds the object and its button, and
 * AnimateIdle loops its height. AnimateEnd stops that loop and reports the collection, while Hide
 * and reset remove the model. Every method after Show uses mPowerupGameObject, so Show must run
 * first.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.enums;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.main;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.bat.components.bonus.wheel
{
    public class PowerBonus : ZENMERIAComponent
    {

        private GameObject mPowerupGameObject;
        private ZalrotorButton mButtonCollectPrize;

        public UnityAction OnCollect;


        public void Show(string iconPowerUp, Transform parent)
        {
            mPowerupGameObject = GameObject.Instantiate(CommonAssetController.ME.GetAsset<GameObject>(iconPowerUp));
            mPowerupGameObject.AddComponent<MeshCollider>().convex = true;
            mPowerupGameObject.transform.Rotate(new Vector3(0, 180, 0));
            mPowerupGameObject.transform.SetParent(parent);
            // The position is set in world space after parenting, at Y -1.7. The idle loop then
            // moves the local Y to 0 and back.
            mPowerupGameObject.transform.position = new Vector3(0, -1.7f, 0);
            mPowerupGameObject.transform.localScale =  new Vector3(20, 20, 20);


            mButtonCollectPrize = mPowerupGameObject.gameObject.AddComponent<ZalrotorButton>();
            mButtonCollectPrize.AddClickEvent(AnimateEnd);

            mButtonCollectPrize.Enable(false, 0.8f);
            mButtonCollectPrize.Enable(false, 0.8f);

            AnimateIdle();
        }

        void AnimateIdle()
        {
            // Killing first stops any earlier tween on the transform, so two Y tweens don't fight.
            mPowerupGameObject.gameObject.transform.DOKill();

            // Yoyo with -1 loops swings between the start height and local Y 0, 2 s each way,
            // until killed.
            mPowerupGameObject.gameObject.transform.DOLocalMoveY(0, 2).SetLoops(-1, LoopType.Yoyo);
        }
        
        void AnimateEnd()
        {
           
            mPowerupGameObject.gameObject.transform.DOKill();
             
            mPowerupGameObject.gameObject.transform.DOLocalMoveY(-1.7f, 0.5f);

            // OnCollect fires at once, not after the 0.5 s drop ends.
            if (OnCollect != null) OnCollect();

        }


        public void Hide(float delay)
        {
            mPowerupGameObject.gameObject.transform.DOKill();
            
            // The drop and the reset both wait for delay. reset then kills the tweens and destroys
            // the model, so Show is needed before any further call.
            DOTween.Sequence()
            .Append(mPowerupGameObject.transform.DOMoveY(-1.54f, 0.4f).SetEase(Ease.OutCubic))
            .SetDelay(delay)
            .AppendCallback(this.reset);



        }

        public void reset()
        {
            mPowerupGameObject.transform.DOKill();
            GameObject.Destroy(mPowerupGameObject);
        }
    }
}
