/*
 * Plays the falling-stalactite effect over the number card. Awake creates the animator and fills a
 * 5x5 table of local positions, one per slot. DispatchPowerUp stores the callback and shows the
 * object. collectStalactite moves the animation over the slot holding the drawn number, marks that
 * slot, and plays the animation and sound. After 2.5 seconds CompletePowerUp runs the callback,
 * and one second later Deactivate stops the animation and hides the object. DispatchPowerUp must
 * run before collectStalactite, because CompletePowerUp invokes the stored callback.
 */
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.components.card;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.components.card;
using UnityEngine;
using UnityEngine.Events;

namespace com.zalrotor.zenmeria.bat.components.powerup {
	public class PowerUpStalactite : ZalrotorComponent {
		private ZalrotorAnimator mStalactite;
		private UnityAction mCallBackAction;
		/// <summary>
		/// Indexed [i, j] like BatCardd.ME.slotList. The first index steps down in Y and the second
		/// steps right in X.
		/// </summary>
		private Vector3[,] mVectorStalactitePositions;

		public void Awake() {
			mStalactite = TransformChildAddComponent<ZalrotorAnimator>(transform, "StalactitePowerAnim");
			mStalactite.Initiate(BatAssetController.ME.GetAsset<RuntimeAnimatorController>("StalactitePower"));

			mVectorStalactitePositions = new Vector3[5, 5];

			float initialPosX = -2.2f;
			float initialPosY = 0.19f;
			float displacementX = 2.1f;
			float displacementY = 2f;

			// The array is fixed at 5x5, so BatCardd width and height must not exceed 5. For
			// example, [0,0] = (-2.2, 0.19), [0,1] = (-0.1, 0.19) and [1,0] = (-2.2, -1.81).
			for (int i = 0; i < BatCardd.ME.width; i++) {
				for (int j = 0; j < BatCardd.ME.height; j++) {
					mVectorStalactitePositions[i, j] = new Vector3(initialPosX, initialPosY, 0f);
					initialPosX += displacementX;
				}
				initialPosX = -2.2f;
				initialPosY -= displacementY;
			}
		}

		public void DispatchPowerUp(UnityAction callback) {
			mCallBackAction = callback;
			gameObject.SetActive(true);
		}

		// the stalactite falls on the slot of the draw and marks it
		public void collectStalactite(BatDraw draw) {
			for (int i = 0; i < BatCardd.ME.width; i++) {
				for (int j = 0; j < BatCardd.ME.height; j++) {
					// Every slot whose number equals the draw's number is marked. If several
					// match, the last one found sets the position. If none match, the animation
					// plays wherever it stood before.
					if (BatCardd.ME.slotList[i, j].number != draw.number) continue;

					mStalactite.transform.localPosition = mVectorStalactitePositions[i, j];
					BatCardd.ME.slotList[i, j].State = CarddSlot.SlotState.Clicked;
					BatCardd.ME.slotList[i, j].MarkSlot(draw, true, 1f);
				}
			}

			mStalactite.PlayFromBeginning("StalactitePowerStart");
			SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("PowerStalactite"), 1f);

			// Invoke takes the method name as a string, so renaming CompletePowerUp or Deactivate
			// breaks these delayed calls without a compile error.
			Invoke("CompletePowerUp", 2.5f);
		}

		private void CompletePowerUp() {
			mCallBackAction.Invoke();
			Invoke("Deactivate", 1f);
		}

		private void Deactivate() {
			mStalactite.Stop();
			gameObject.SetActive(false);
		}
	}
}
