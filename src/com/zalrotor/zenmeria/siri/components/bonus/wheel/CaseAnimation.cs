/*
 * Drives the case model shown for a wheel prize: Awake builds it with its animator controller and
 * a click button, Show plays "Close" and starts a bobbing loop, Open plays "Open", and a click
 * sinks the case and then raises OnCollect, which the owner assigns. reset stops every tween on
 * the case and hides it in its start pose, so it is the step to run before showing the case again.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.siri.controllers;
using DG.Tweening;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{
    public class CaseAnimation : ZENMERIAComponent
    {
        private ZalrotorAnimator casee;
        private ZalrotorButton btCollectPrize;
        public UnityEngine.Events.UnityAction OnCollect;

        public void Awake()
        {
            casee = AddGameObject(transform, "Case", SiriAssetController.ME, "Case").gameObject.AddComponent<ZalrotorAnimator>();
            GameObjectUtils.AddShadersToObject(casee.transform, true);
            casee.Initiate(SiriAssetController.ME.GetAsset<UnityEngine.RuntimeAnimatorController>("CaseAnimationController"), null);
            btCollectPrize = casee.gameObject.AddComponent<ZalrotorButton>();
            btCollectPrize.AddClickEvent(AnimateEnd);
            btCollectPrize.Enable(false, 0.8f);
            reset();
        }

        public void reset()
        {
            // Killing tweens first keeps a running idle loop from moving the case after the start
            // pose is set below.
            casee.gameObject.transform.DOKill();
            casee.transform.localPosition = new UnityEngine.Vector3(0.6f, -2f, 0f);
            casee.current.applyRootMotion = true;
            casee.transform.localRotation = UnityEngine.Quaternion.Euler(30, 212, 360);
            casee.gameObject.SetActive(false);
        }

        public void Show()
        {
            casee.Play("Close", null);
            casee.gameObject.SetActive(true);
            AnimateIdle();
        }


        public void Open()
        {
            casee.gameObject.transform.DOKill();
            casee.Play("Open", null);
        }

        private void AnimateIdle()
        {
            casee.gameObject.transform.DOKill();
            // Loops forever between the start height -2 and local y 0, 2 seconds each way, until
            // Open, reset or a click kills it.
            casee.gameObject.transform.DOLocalMoveY(0, 2).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
        }

        private void AnimateEnd()
        {
            casee.gameObject.transform.DOKill();

            // The sink time in seconds equals the current height: at y -1.2 the case takes 1.2 s
            // to reach -2, and at y 0 the duration is zero.
            var distanceToY = UnityEngine.Mathf.Abs(casee.gameObject.transform.localPosition.y);

            casee.gameObject.transform.DOLocalMoveY(-2, distanceToY).OnComplete(() =>
            {
                OnCollect?.Invoke();
            });
        }
    }
}
