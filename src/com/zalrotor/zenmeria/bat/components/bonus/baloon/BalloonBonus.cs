/*
 * A tappable balloon that rises and carries a coin amount. Awake gives it a button, a pop
 * animation in a randomly picked color and a random speed and delay. Animate starts the rise and
 * an endless sway. A tap stops every tween and hands the balloon straight to callBack. Reaching
 * the top instead plays the pop and calls callBack once the pop ends. BalloonContainer sets
 * callBack and coins.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.bat.components.bonus.baloon {
	public class BalloonBonus : ZENMERIAComponent {
		private const float DEFAULT_SPEED = 10f;
		private static readonly List<string> BALLOON_SPRITE_NAMES = new List<string> { "balloon_blue", "balloon_green", "balloon_pink", "balloon_red", "balloon_yellow" };

		public Action<BalloonBonus> callBack;
		public int coins;
		public ZalrotorMovieClip baloonAnimation { get; private set; }

		private float speed;
		private float delay;
		private ZalrotorButton bt;
		private Tweener moveYTween;
		private Sequence moveXSequence;
		private Sequence rotateZSequence;

		private void Awake() {
			bt = gameObject.AddComponent<ZalrotorButton>();
			// The button is disabled first, so a second tap can't run callBack again. callBack
			// must be set before any tap.
			bt.AddDownEvent(() => {
				bt.Disable();
				moveYTween.Kill();
				moveXSequence.Kill();
				rotateZSequence.Kill();
				callBack(this);
			});
			bt.Enable();

			baloonAnimation = GetComponentInChildren<Image>().gameObject.AddComponent<ZalrotorMovieClip>();
			// Picks one of the five color names at random for this balloon's frames.
			baloonAnimation.AddMovie(BatAssetController.ME.GetSprites(RandomUtils.getRandom(BALLOON_SPRITE_NAMES)), 20, true);
			// The rise takes DEFAULT_SPEED minus speed seconds, so between 5 and 9.9 seconds. A
			// speed of 3 gives a 7-second rise. The delay staggers the balloons of one wave.
			speed = RandomUtils.generateRandomInRange(0.1f, 5f);
			delay = RandomUtils.generateRandomInRange(0.1f, 1f);
		}

		public void Animate() {
			// Rises to local y 470. The end callback is registered before Play so that it can't be
			// missed. The button is disabled so that a tap can't collect the balloon in the middle
			// of the pop.
			moveYTween = transform.DOLocalMoveY(470, DEFAULT_SPEED - speed)
				.SetEase(Ease.OutQuad)
				.SetDelay(delay)
				.OnComplete(() => {
					baloonAnimation.OnCompleteAnimation(() => {
						bt.Disable();
						callBack(this);
					});
					bt.Disable();
					baloonAnimation.Play();
				});

			// The start x is taken once. The sway goes right by 1 to 20 and back left by 1 to 20
			// of that start, and yoyos forever because of -1 loops.
			float xPos = transform.localPosition.x;
			moveXSequence = DOTween.Sequence();
			moveXSequence.Append(transform.DOLocalMoveX(xPos + RandomUtils.generateRandomInRange(1, 20), RandomUtils.generateRandomInRange(1, 2)).SetEase(Ease.Linear))
				.Append(transform.DOLocalMoveX(xPos + RandomUtils.generateRandomInRange(-1, -20), RandomUtils.generateRandomInRange(1, 2)).SetEase(Ease.Linear))
				.SetLoops(-1, LoopType.Yoyo);

			float rotationZ = transform.localRotation.z;
			rotateZSequence = DOTween.Sequence();
			rotateZSequence.Append(transform.DORotate(new Vector3(0, 0, rotationZ + RandomUtils.generateRandomInRange(5, DEFAULT_SPEED)), RandomUtils.generateRandomInRange(1, 2)).SetEase(Ease.Linear))
				.Append(transform.DORotate(new Vector3(0, 0, rotationZ + RandomUtils.generateRandomInRange(-5, -10)), RandomUtils.generateRandomInRange(1, 2)).SetEase(Ease.Linear))
				.SetLoops(-1, LoopType.Yoyo);
		}

		/// <summary>
		/// The sway and rotation loops never end on their own, so they are killed along with the
		/// balloon.
		/// </summary>
		public override void OnDestroy() {
			base.OnDestroy();
			moveXSequence.Kill();
			rotateZSequence.Kill();
		}
	}
}
