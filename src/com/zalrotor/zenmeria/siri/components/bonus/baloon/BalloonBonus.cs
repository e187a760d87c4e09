/*
 * A tappable balloon that rises with random sway and tilt, and reports itself once through
 * callBack, either when tapped or when its rise ends. Awake adds a button, picks one of five
 * sprite sets at random for the pop animation, and rolls a random speed and start delay. Animate
 * must run after Awake, because it reads those values and starts the rise plus two endless sway
 * loops. The collected flag is shared by the tap path and the end-of-rise path, so callBack fires
 * at most once. callBack must be assigned before either path can fire.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.siri.controllers;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.siri.components.bonus.baloon
{
    public class BalloonBonus : ZENMERIAComponent
    {
        public ZalrotorMovieClip baloonAnimation { get; private set; }

        /// <summary>
        /// The rise lasts DEFAULT_SPEED minus speed, so with speed between 0.1 and 5 it lasts 5 to
        /// 9.9 seconds. For example, a speed of 2 gives an 8 second rise. The constant is also the
        /// upper bound of the first tilt offset.
        /// </summary>
        private const float DEFAULT_SPEED = 10f;

        public Action<BalloonBonus> callBack;
        /// <summary>
        /// This balloon's share of the wave's coins, assigned by the container after creation.
        /// </summary>
        public int coins;

        private float speed;
        private float delay;

        private ZalrotorButton bt;
        private bool collected;

        private readonly List<string> balloonSpriteNames = new List<string>
        {
            "balloon_blue",
            "balloon_green",
            "balloon_pink",
            "balloon_red",
            "balloon_yellow"
        };

        private Sequence moveXSequence;
        private Sequence rotateZSequence;

        private void Awake()
        {
            bt = gameObject.AddComponent<ZalrotorButton>();
            // A tap stops only the sway and tilt loops; the rise tween keeps running, and the
            // receiver of callBack handles the pop.
            bt.AddDownEvent(delegate
                {
                    if (collected) return;
                    collected = true;
                    moveXSequence.Kill();
                    rotateZSequence.Kill();

                    callBack.Invoke(this);
                });
            bt.Enable(true, 0.8f);

            // The animation is attached to the first Image found in the children.
            baloonAnimation = GetComponentInChildren<Image>()
                .gameObject.AddComponent<ZalrotorMovieClip>();
            baloonAnimation.AddMovie(
                SiriAssetController.ME.GetSprites(RandomUtils.getRandom(balloonSpriteNames)), 
                fps: 20, 
                preserveAspect: true);

            this.speed = RandomUtils.generateRandomInRange(min: 0.1f, max: 5f);
            this.delay = RandomUtils.generateRandomInRange(min: 0.1f, max: 1f);
        }

        public void Animate()
        {
            // The balloon rises to local y 470 with an ease-out after the random delay. If no tap
            // came first, it plays the pop clip and reports itself when the clip ends. The button
            // is disabled first so a late tap does nothing.
            transform.DOLocalMoveY(endValue: 470f, duration: DEFAULT_SPEED - this.speed, snapping: false)
                     .SetEase(Ease.OutQuad)
                     .SetDelay(this.delay)
                     .OnComplete(delegate
                         {
                             baloonAnimation.OnCompleteAnimation(() =>
                                 {
                                     if (collected) return;
                                     collected = true;
                                     bt.Disable();
                                     callBack.Invoke(this);
                                 });
                             baloonAnimation.Play();
                         });


            // Sway starts from the current x, moving 1 to 20 units right and then 1 to 20 units
            // left, each leg taking 1 to 2 seconds, with yoyo looping forever. For example, from x
            // 100 it might go to 112 and then to 93.
            float position = transform.localPosition.x;
            moveXSequence = DOTween.Sequence()
                                   .Append(transform.DOLocalMoveX(position + RandomUtils.generateRandomInRange(1f, 20f), RandomUtils.generateRandomInRange(min: 1f, max: 2f))
                                                    .SetEase(Ease.Linear))
                                   .Append(transform.DOLocalMoveX(position + RandomUtils.generateRandomInRange(-1f, -20f), RandomUtils.generateRandomInRange(min: 1f, max: 2f))
                                                    .SetEase(Ease.Linear))
                                   .SetLoops(-1, LoopType.Yoyo);

            // Tilt works the same way: an offset of 5 to 10 on one side, then 5 to 10 on the
            // other, looping forever.
            float rotateZPoint = transform.localRotation.z;
            rotateZSequence = DOTween.Sequence()
                                     .Append(transform.DORotate(
                                                          new UnityEngine.Vector3(0, 0, rotateZPoint + RandomUtils.generateRandomInRange(5f, DEFAULT_SPEED)),
                                                          RandomUtils.generateRandomInRange(min: 1f, max: 2f))
                                                      .SetEase(Ease.Linear))
                                     .Append(transform.DORotate(
                                                          new UnityEngine.Vector3(0, 0, rotateZPoint + RandomUtils.generateRandomInRange(-5f, -10f)),
                                                          RandomUtils.generateRandomInRange(min: 1f, max: 2f))
                                                      .SetEase(Ease.Linear))
                                     .SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// The looping sequences are killed here so they don't keep driving this transform after it
        /// is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            moveXSequence.Kill();
            rotateZSequence.Kill();
        }
    }
}
