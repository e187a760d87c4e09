/*
 * Runs a one-shot katana swipe effect that marks a card slot. Awake registers OnSwipe with a swipe
 * detector on this object and builds hidden hit and trail effects as its children, and Initiate
 * supplies the slot and draw to mark. A swipe shows both effects, moves and shrinks the trail
 * along a path chosen by direction, and plays the matching sword clip. 0.8 seconds later MarkSlot
 * marks the slot, raises onKatanaSwipe and destroys this object together with its children.
 */
using DG.Tweening;
using UnityEngine;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.components.card;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.airong.utils.view;


namespace com.zalrotor.zenmeria.monkey.components.powerup
{
    public class KatanaPower : ZENMERIAComponent
    {
        private ZalrotorSwipe katanaSwipe;
        private ZalrotorAnimator katanaAnima;

        private GameObject katanaHit;
        private GameObject katanaTrail;

        public MonkeyCarddSlot mSlot;
        public MonkeyDraw mDraw;

        public delegate void OnKatanaSwipe();
        public OnKatanaSwipe onKatanaSwipe;

        private void Awake()
        {

            katanaSwipe = gameObject.AddComponent<ZalrotorSwipe>();
            katanaSwipe.AddSwipeEvent(OnSwipe, 200);

            // The sword animator goes on the child named sword; if that child is missing,
            // FindChild returns null and this line throws.
            katanaAnima = transform.FindChild("sword").gameObject.AddComponent<ZalrotorAnimator>();

            // Both effects are parented to this object, so they move with it and are destroyed
            // with it; they start hidden and are shown only while a swipe plays.
            katanaHit = Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("swordhit")).gameObject;
            katanaHit.transform.SetParent(transform);
            katanaHit.transform.SetOrderInLayer(45);
            katanaHit.gameObject.SetActive(false);
            katanaHit.gameObject.transform.localPosition = new Vector3(0, 4, -14);

            katanaTrail = Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("trail"));
            katanaTrail.transform.SetParent(transform);
            katanaTrail.transform.SetOrderInLayer(45);
            katanaTrail.gameObject.SetActive(false);
            katanaTrail.gameObject.transform.localPosition = new Vector3(0, 0, -14);
            katanaTrail.gameObject.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Must run before a swipe's delayed MarkSlot fires, because MarkSlot uses mSlot and mDraw
        /// 0.8 seconds after the swipe.
        /// </summary>
        public void Initiate(MonkeyCarddSlot slot, MonkeyDraw draw)
        {
            mSlot = slot;
            mDraw = draw;
        }

        public void OnSwipe(ZalrotorSwipe.SwipeType type, Vector3 initialPosition, Vector3 finalPosition)
        {
            katanaHit.gameObject.SetActive(true);
            katanaTrail.gameObject.SetActive(true);

            Vector3 sourcePosition = Vector3.zero;
            Vector3 destinationPosition = Vector3.zero;

            // Picks the trail's local start and end for each direction. RIGHT_TO_LEFT runs from x
            // -6 to x 7.5 at height 4.8, and LEFT_TO_RIGHT uses the same two points reversed. Any
            // other type leaves both points at zero and the hit unrotated.
            switch (type)
            {

                case ZalrotorSwipe.SwipeType.RIGHT_TO_LEFT:

                    sourcePosition = new Vector3(-6.0f, 4.8f, -2.0f);
                    destinationPosition = new Vector3(7.5f, 4.8f, -2.0f);
                    katanaHit.transform.Rotate(0, 185.0f, 350.0f);

                    break;

                case ZalrotorSwipe.SwipeType.LEFT_TO_RIGHT:

                    destinationPosition = new Vector3(-6.0f, 4.8f, -2.0f);
                    sourcePosition = new Vector3(7.5f, 4.8f, -2.0f);
                    katanaHit.transform.Rotate(0, 0, 0);
                    break;

                case ZalrotorSwipe.SwipeType.DOWN_TOP:

                    sourcePosition = new Vector3(2.5f, -3f, -2.0f);
                    destinationPosition = new Vector3(-2.5f, 12f, -2.0f);
                    katanaHit.transform.Rotate(0, 185.0f, 280.0f);
                    break;

                case ZalrotorSwipe.SwipeType.TOP_DOWN:

                    sourcePosition = new Vector3(-1.9f, 14f, -2.0f);
                    destinationPosition = new Vector3(4f, -4.7f, -2.0f);
                    katanaHit.transform.Rotate(0, 180.0f, 80.0f);
                    break;
            }

            // Scale is set back to one first, because the shrink tween below leaves the trail at
            // zero. The move takes 0.3 seconds, while the shrink takes a full second and then
            // hides both effects again.
            katanaTrail.gameObject.transform.localScale = Vector3.one;
            katanaTrail.transform.localPosition = sourcePosition;

            katanaTrail.transform.DOLocalMove(destinationPosition, 0.30f);
            katanaTrail.transform.DOScale(Vector3.zero, 1.0f).OnComplete(delegate {

                katanaHit.gameObject.SetActive(false);
                katanaTrail.gameObject.SetActive(false);
               
            });

            if (type == ZalrotorSwipe.SwipeType.RIGHT_TO_LEFT)
                katanaAnima.Play("RightToLeft");
            else if (type == ZalrotorSwipe.SwipeType.LEFT_TO_RIGHT)
                katanaAnima.Play("LeftToRight");
            else if (type == ZalrotorSwipe.SwipeType.TOP_DOWN)
                katanaAnima.Play("TopDown");
            else if (type == ZalrotorSwipe.SwipeType.DOWN_TOP)
                katanaAnima.Play("DownTop");

            Invoke("MarkSlot", 0.80f);
        }

        /// <summary>
        /// Sets the slot to MARKED, then calls MarkSlot with the stored draw and notifies any
        /// subscriber. Finally it destroys this GameObject, so each instance marks at most one
        /// slot.
        /// </summary>
        private void MarkSlot()
        {
            mSlot.State = com.zalrotor.zenmeria.components.card.CarddSlot.SlotState.MARKED;
            mSlot.MarkSlot(mDraw, true);

            onKatanaSwipe?.Invoke();

            Destroy(this.gameObject);
        }
    }
}
