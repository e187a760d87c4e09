/*
 * Shows a bag model that opens and then hides itself. Awake builds the bag from the Bag asset and
 * its animator controller, then hides it through reset. Open shows the bag, plays "Open" and
 * schedules reset for 2.5 seconds later.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using UnityEngine;

namespace com.zalrotor.zenmeria.bat.components.bonus.wheel {
	public class BagAnimation : ZENMERIAComponent {
		private ZalrotorAnimator bag;

		public void Awake() {
			bag = AddGameObject(transform, "Bag", BatAssetController.ME, "Bag").gameObject.AddComponent<ZalrotorAnimator>();
			GameObjectUtils.AddShadersToObject(bag.transform, true);
			bag.Initiate(BatAssetController.ME.GetAsset<RuntimeAnimatorController>("BagAnimaController"), null);

			reset();
		}

		public void reset() {
			// Puts back the resting pose and hides the bag, so the next Open starts from the same
			// place.
			bag.transform.localPosition = new Vector3(0, -2.5f, -0.5f);
			bag.transform.localRotation = Quaternion.Euler(new Vector3(-10, -30f, 10f));
			bag.gameObject.SetActive(false);
		}

		// the bag opens and hides again once the coin is out
		public void Open() {
			bag.gameObject.SetActive(true);
			bag.Play("Open");
			// Invoke finds the method by its name as a string, so renaming reset breaks this call
			// without a compile error.
			Invoke("reset", 2.5f);
		}
	}
}
