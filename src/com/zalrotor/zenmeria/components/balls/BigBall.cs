/*
 * Shows the latest drawn ball as a large scaled copy of the given prefab. After Reset, the first
 * UpdateBall instantiates the ball and grows it in. Each later call shrinks and lifts the current
 * ball and, once that tween completes, replaces it with a copy of the new prefab. Reset must run
 * before the first ball, since firstBall starts false and UpdateBall would otherwise find no ball
 * to replace.
 */
using com.zalrotor.airong.utils;
using DG.Tweening;
using UnityEngine;
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.components.balls {
	public class BigBall : ZENMERIAComponent {
		private GameObject currentBall;
		private bool firstBall;

		/// <summary>
		/// DOTween durations in seconds: 0.1 for regular balls, and 0.4 for extra balls and for
		/// HideAnimate and ShowAnimate.
		/// </summary>
		private const float
				POS_Y = 6.8f,
				SPEED = 0.1f,
				SPEED_EXTRA = 0.4f,
				SCALE_SIZE = 2.7f;

		private bool isExtra;

		public void UpdateBall(GameObject ballNumber, bool isExtra = false) {
			this.isExtra = isExtra;
			if (firstBall) {
				CreateBall(ballNumber);
				AnimateIn();
				firstBall = false;
			} else {
				AnimateOut(ballNumber);
			}
		}

		public void Enable() {
			gameObject.SetActive(true);
		}

		public void Disable() {
			gameObject.SetActive(false);
		}

		public void HideAnimate() {
			if (currentBall == null) {
				return;
			}
			currentBall.transform.DOScale(Statics.VECTOR3_ZERO, SPEED_EXTRA);
		}

		public void ShowAnimate() {
			if (currentBall == null) {
				return;
			}
			currentBall.transform.DOScale(new Vector3(SCALE_SIZE, SCALE_SIZE, SCALE_SIZE), SPEED_EXTRA);
		}

		public void Reset() {
			firstBall = true;
			ClearBall();
		}

		private void CreateBall(GameObject ballNumber) {
			ClearBall();
			currentBall = Instantiate(ballNumber);
			currentBall.transform.SetParent(transform);
			currentBall.transform.localPosition = new Vector3(0, 3.49f, 10f);
 		}

		private void AnimateIn() {
			if (currentBall == null) return;
			currentBall.transform.localScale = Statics.VECTOR3_ZERO;
			currentBall.transform.localPosition = new Vector3(0, POS_Y, 10f);
			if (isExtra) {
				currentBall.transform.DOScale(SCALE_SIZE, SPEED_EXTRA);
				currentBall.transform.DOLocalMoveY(POS_Y, SPEED_EXTRA);
				return;
			}
			currentBall.transform.DOScale(SCALE_SIZE, SPEED);
			currentBall.transform.DOLocalMoveY(POS_Y, SPEED);
		}

		private void AnimateOut(GameObject ballNumber) {
			if (currentBall == null) {
				return;
			}
			currentBall.transform.DOScale(Statics.VECTOR3_ZERO, SPEED);
			// The new ball is built in the completion callback, using the isExtra value of the
			// latest UpdateBall call.
			currentBall.transform.DOLocalMoveY(7.6000004f, SPEED)
				.OnComplete(() => CreateNewBall(ballNumber));
		}

		private void CreateNewBall(GameObject ballNumber) {
			CreateBall(ballNumber);
			AnimateIn();
		}

		private void ClearBall() {
			if (currentBall == null) return;
			// Killing tweens before destroying cancels any pending completion callback, so a Reset
			// during a swap stops the queued ball from appearing.
			currentBall.transform.DOKill();
			Destroy(currentBall);
			currentBall = null;
		}
	}
}
