/*
 * Spawns a power-up model by asset name, makes it clickable and bobs it; a click sinks it and
 * raises OnCollect, and Hide drops it and then destroys it through reset. Show must run before any
 * other method, since every other method uses the instance it creates.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{
    public class PowerBonus : ZENMERIAComponent
    {
        private GameObject powerupGameObject;
        private ZalrotorButton btCollectPrize;
        public UnityEngine.Events.UnityAction OnCollect;

        public void Show(string iconPowerUp, Transform parent)
        {
            powerupGameObject = UnityEngine.Object.Instantiate(CommonAssetController.ME.GetAsset<GameObject>(iconPowerUp));
            powerupGameObject.AddComponent<MeshCollider>().convex = true;
            powerupGameObject.transform.Rotate(new Vector3(0f, 180, 0f));
            powerupGameObject.transform.SetParent(parent);
            // Set after parenting, so this is a world position; the idle loop then moves the model
            // in local space.
            powerupGameObject.transform.position = new Vector3(0, -1.7f, 0);
            powerupGameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            btCollectPrize = powerupGameObject.gameObject.AddComponent<ZalrotorButton>();
            btCollectPrize.AddClickEvent(AnimateEnd);
            btCollectPrize.Enable(false, 0.8f);


            AnimateIdle();
        }

        private void AnimateIdle()
        {
            powerupGameObject.gameObject.transform.DOKill();
            // Bobs forever toward local y 0, 2 seconds each way.
            powerupGameObject.gameObject.transform.DOLocalMoveY(0, 2).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
        }

        private void AnimateEnd()
        {
            powerupGameObject.gameObject.transform.DOKill();
            powerupGameObject.gameObject.transform.DOLocalMoveY(-1.7f, 0.5f).OnComplete(() =>
            {
                OnCollect?.Invoke();
            });
        }

        public void Hide(float  delay)
        {
            powerupGameObject.gameObject.transform.DOKill();

            // The sequence waits delay seconds, drops to world y -1.54 over 0.4 s with a
            // fast-start ease, then calls reset, which destroys the model.
            var sequencePower = DG.Tweening.DOTween.Sequence();
            sequencePower.Append(powerupGameObject.transform.DOMoveY(-1.54f, 0.4f).SetEase(DG.Tweening.Ease.OutCubic));
            sequencePower.AppendCallback(reset);
            sequencePower.SetDelay(delay);
        }

        public void reset()
        {
            // Killing tweens before Destroy stops them from driving a transform that is gone.
            powerupGameObject.transform.DOKill();
            UnityEngine.Object.Destroy(powerupGameObject);
        }
    }
}
