/*
 * Drives the gift box model for a wheel prize in the same shape as the case: Awake builds the box
 * with its animator controller and a click button, Show plays "Idle" and bobs it, Open plays
 * "Open", and a click sinks it and then raises OnCollect, which the owner assigns.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.siri.controllers;
using DG.Tweening;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{
    public class GiftAnimation : ZENMERIAComponent
    {
        private ZalrotorAnimator giftBox;
        private ZalrotorButton btCollectPrize;

        public UnityEngine.Events.UnityAction OnCollect;

        public void Awake()
        {
            giftBox = AddGameObject(transform, "GiftBox", SiriAssetController.ME, "GiftBox").gameObject.AddComponent<ZalrotorAnimator>();

            GameObjectUtils.AddShadersToObject(giftBox.transform, true);

            giftBox.Initiate(SiriAssetController.ME.GetAsset<UnityEngine.RuntimeAnimatorController>("GiftBoxAnimationController"), null);

            btCollectPrize = giftBox.gameObject.AddComponent<ZalrotorButton>();
            btCollectPrize.AddClickEvent(AnimateEnd);
            btCollectPrize.Enable(false, 0.8f);

            reset();
        }

        public void reset()
        {
            // Start pose is turned 70 degrees about Y, low at y -2.6 and at z -2, then hidden
            // until Show.
            giftBox.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, -70, 0f));
            giftBox.transform.localPosition = new UnityEngine.Vector3(0f, -2.6f, -2f);
            giftBox.gameObject.SetActive(false);
        }

        public void Show()
        {
            giftBox.gameObject.SetActive(true);
            giftBox.Play("Idle", null);
            AnimateIdle();
            btCollectPrize.Enable(false, 0.8f);
        }


        public void Open()
        {
            giftBox.gameObject.transform.DOKill();
            // Moves in world space, unlike the local idle loop, so the box settles at world y -2.6
            // over 0.5 s while the clip plays.
            giftBox.transform.DOMoveY(-2.6f, 0.5f);
            giftBox.Play("Open", null);
        }

        private void AnimateIdle()
        {
            giftBox.gameObject.transform.DOKill();
            // Bobs forever between the start height -2.6 and -1.6, 2 seconds each way.
            giftBox.gameObject.transform.DOLocalMoveY(-1.6f, 2).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
        }

        private void AnimateEnd()
        {
            giftBox.gameObject.transform.DOKill();
            giftBox.gameObject.transform.DOLocalMoveY(-2.6f, 0.5f).OnComplete(() =>
            {
                OnCollect?.Invoke();
            });
        }
    }
}
