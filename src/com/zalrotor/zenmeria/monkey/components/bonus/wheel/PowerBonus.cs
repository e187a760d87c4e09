/*
 * Shows a clickable power-up model that bobs until collected, then removes it. Show instantiates
 * the named asset, gives it a convex MeshCollider and a ZalrotorButton wired to AnimateEnd, and
 * starts an endless idle bob; a click drops it and raises OnCollect; Hide slides it down and then
 * calls reset, which destroys it. Show must come first, since the other methods dereference the
 * object it creates.
 */
using UnityEngine;
using DG.Tweening;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.ui.d2;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
    public class PowerBonus : ZENMERIAComponent
    {
        GameObject mPowerupGameObject;
        ZalrotorButton mButtonCollectPrize;
        public UnityAction OnCollect;

        public void Show(string iconPowerUp, Transform parent)
        {
            mPowerupGameObject = Object.Instantiate(CommonAssetController.ME.GetAsset<GameObject>(iconPowerUp));
            mPowerupGameObject.AddComponent<MeshCollider>().convex = true;

            mPowerupGameObject.transform.Rotate(new Vector3(0, 180, 0));

            mPowerupGameObject.transform.SetParent(parent);
            // Set after SetParent, so this is a world position, while the idle and collect tweens
            // use local Y.
            mPowerupGameObject.transform.position = new Vector3(0, -1.7f, 0);
            mPowerupGameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            mButtonCollectPrize = mPowerupGameObject.gameObject.AddComponent<ZalrotorButton>();
            mButtonCollectPrize.AddClickEvent(AnimateEnd);
            mButtonCollectPrize.Enable(false, 0.8f);
            mButtonCollectPrize.Enable(false, 0.8f);
            AnimateIdle();
        }

        private void AnimateIdle()
        {
            mPowerupGameObject.gameObject.transform.DOKill();
            // A loop count of -1 repeats forever; Yoyo moves it to local Y 0 over 2 seconds and
            // back, until a DOKill stops it.
            mPowerupGameObject.gameObject.transform.DOLocalMoveY(0, 2)
                .SetLoops(-1, LoopType.Yoyo);
        }

        private void AnimateEnd()
        {
            mPowerupGameObject.gameObject.transform.DOKill();
            mPowerupGameObject.gameObject.transform.DOLocalMoveY(-1.7f, 0.5f);
            // OnCollect may be null; when set, it runs once per click, right after the drop tween
            // starts.
            if (OnCollect != null) OnCollect();
        }

        public void Hide(float delay)
        {
            mPowerupGameObject.gameObject.transform.DOKill();
            
            // The whole sequence waits delay seconds, then eases to world Y -1.54 in 0.4 seconds
            // and destroys the object.
            DOTween.Sequence().Append(mPowerupGameObject.transform.DOMoveY(-1.54f, 0.4f).SetEase(Ease.OutCubic)).
                AppendCallback(reset)
                .SetDelay(delay);
        }

        public void reset() {
            mPowerupGameObject.transform.DOKill();
            Destroy(mPowerupGameObject);
        }
    }
}
