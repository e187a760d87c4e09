/*
 * Drives one coin balloon. When it wakes, it makes itself tappable and picks a random colour clip,
 * rise speed and start delay. Animate then floats it upward while two endless yoyo sequences sway
 * it sideways and tilt it. The balloon ends either on a tap or when it reaches the top and
 * finishes its clip, and the collected flag lets only the first of these call callBack. callBack
 * has no default, so the owner must set it before either can happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.zenmeria.components;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.utils;
using UnityEngine.Events;
using DG.Tweening;

namespace com.zalrotor.zenmeria.monkey.components.bonus.baloon
{
    public class BalloonBonus : ZENMERIAComponent
    {
        /// <summary>
        /// Invoked once with this balloon by whichever end path runs first, with no null check, so
        /// it must be assigned before the first frame after Animate.
        /// </summary>
        public Action<BalloonBonus> callBack;
        private const float DEFAULT_SPEED = 10f;
        public int coins;
        public ZalrotorMovieClip baloonAnimation { get; private set; }
        private float speed;
        private float delay;
        private ZalrotorButton bt;
        /// <summary>
        /// Set by the first end path so the other returns early; nothing clears it.
        /// </summary>
        private bool collected;
        private readonly List<String> balloonSpriteNames = new List<String> { "balloon_blue", "balloon_green", "balloon_pink", "balloon_red", "balloon_yellow" };

        private Sequence moveXSequence;
        private Sequence rotateZSequence;

        private void Awake()
        {
            // Awake runs during AddComponent on an active object, so the button and clip exist
            // before the container calls Animate.
            bt = gameObject.AddComponent<ZalrotorButton>();

            bt.AddDownEvent(()=> {
                if (collected) return;
                collected = true;
                bt.Disable();
                // Ends the endless sway and tilt loops, which would otherwise keep running until
                // OnDestroy.
                moveXSequence.Kill();
                rotateZSequence.Kill();
                callBack(this);
            });
            bt.Enable();

            baloonAnimation = GetComponentInChildren<Image>().gameObject.AddComponent<ZalrotorMovieClip>();
            baloonAnimation.AddMovie(MonkeyAssetController.ME.GetSprites(balloonSpriteNames.getRandom()), 20, true);
            // The rise lasts DEFAULT_SPEED minus this value, so a speed of 3 gives a 7-second
            // climb, and the range keeps every climb between 5 and 9.9 seconds.
            speed = RandomUtils.generateRandomInRange(0.1f, 5f);
            delay = RandomUtils.generateRandomInRange(0.1f, 1f);
        }

        public void Animate()
        {
            // The balloon climbs to local Y 470 after its random delay. The clip plays only when
            // the climb ends, and the clip's completion calls callBack unless a tap already did.
            transform.DOLocalMoveY(470, DEFAULT_SPEED - speed)
                .SetEase(Ease.OutQuad)
                .SetDelay(delay)
                .OnComplete(()=> {
                    baloonAnimation.OnCompleteAnimation(() => {
                        if (collected) return;
                        collected = true;
                        bt.Disable();
                        callBack(this);
                    });
                    baloonAnimation.Play();

                });

            float xPos = transform.localPosition.x;

            moveXSequence = DOTween.Sequence();
            // The balloon drifts 1 to 20 units right of its start x, then 1 to 20 units left, with
            // each leg taking 1 to 2 seconds. Yoyo with -1 loops plays this forward and back
            // forever.
            moveXSequence.Append(transform.DOLocalMoveX(xPos + RandomUtils.generateRandomInRange(1, 20), RandomUtils.generateRandomInRange(1, 2)).SetEase(Ease.Linear))
                .Append(transform.DOLocalMoveX(xPos + RandomUtils.generateRandomInRange(-1, -20), RandomUtils.generateRandomInRange(1, 2)).SetEase(Ease.Linear))
                .SetLoops(-1, LoopType.Yoyo);

            float rotationZ = transform.localRotation.z;
            rotateZSequence = DOTween.Sequence();
            rotateZSequence.Append(transform.DORotate(new Vector3(0, 0, rotationZ + RandomUtils.generateRandomInRange(5, DEFAULT_SPEED)), RandomUtils.generateRandomInRange(1, 2)).SetEase(Ease.Linear))
                .Append(transform.DORotate(new Vector3(0, 0, rotationZ + RandomUtils.generateRandomInRange(-5, -10)), RandomUtils.generateRandomInRange(1, 2)).SetEase(Ease.Linear))
                .SetLoops(-1, LoopType.Yoyo);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Without this, the endless loops would outlive the balloon.
            moveXSequence.Kill();
            rotateZSequence.Kill();
        }

    }
}
