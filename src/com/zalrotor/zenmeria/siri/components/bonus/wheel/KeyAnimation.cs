/*
 * Shows the key prize model from the common assets with a click button: Show bobs the key, Open
 * drops it to world y -2.6, and a click sinks it to local y -2.6 before raising OnCollect. There
 * is no animator here, so every motion of the key is a tween.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using DG.Tweening;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{
    public class KeyAnimation : ZENMERIAComponent
    {
        private ZENMERIAComponent keyy;
        private ZalrotorButton btCollectPrize;

        public UnityEngine.Events.UnityAction OnCollect;

        public void Awake()
        {
            keyy = AddGameObject(transform, "Key", CommonAssetController.ME, "KeyModel").AddComponent<ZENMERIAComponent>();

            reset();
            GameObjectUtils.AddShadersToObject(keyy.transform, true);

            btCollectPrize = keyy.gameObject.AddComponent<ZalrotorButton>();
            btCollectPrize.AddClickEvent(AnimateEnd);
        }

        public void reset()
        {
            keyy.transform.localPosition = new UnityEngine.Vector3(0f, -1f, 0f);
            keyy.transform.localPosition = new UnityEngine.Vector3(0f, -2.6f, -2f);
            keyy.gameObject.SetActive(false);
        }

        public void Show(float delay = 0f)
        {
            keyy.gameObject.SetActive(true);
            AnimateIdle();
            btCollectPrize.Enable(false, 0.8f);
        }


        public void Open()
        {
            keyy.gameObject.transform.DOKill();
            keyy.transform.DOMoveY(-2.6f, 0.5f);
        }

        private void AnimateIdle()
        {
            keyy.gameObject.transform.DOKill();
            // The idle loop runs from the start height -2.6 up to -1.6 and back, 2 seconds each
            // way, until Open or a click kills it.
            keyy.gameObject.transform.DOLocalMoveY(-1.6f, 2).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
        }

        private void AnimateEnd()
        {
            keyy.gameObject.transform.DOKill();
            // Killing the idle loop first keeps it from fighting this sink.
            keyy.gameObject.transform.DOLocalMoveY(-2.6f, 0.5f).OnComplete(() =>
            {
                OnCollect?.Invoke();
            });
        }
    }
}
