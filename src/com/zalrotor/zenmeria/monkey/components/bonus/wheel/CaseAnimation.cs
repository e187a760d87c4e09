/*
 * Spawns a case model with an animator and keeps it hidden at a fixed pose until Open shows it and
 * plays its Open state.
 */
using UnityEngine;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.components;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
	public class CaseAnimation : ZENMERIAComponent
	{
		private ZalrotorAnimator casee;

		public void Awake ()
		{
			casee = this.AddGameObject (transform, "Case", MonkeyAssetController.ME, "Case").gameObject.AddComponent<ZalrotorAnimator> ();
            casee.transform.AddShadersToObject(true);
			casee.Initiate (MonkeyAssetController.ME.GetAsset<RuntimeAnimatorController> ("CaseAnimationController"), null);
			reset ();
		}

		/// <summary>
		/// Restores the start position and tilt and hides the case, so a later Open plays from the
		/// same pose.
		/// </summary>
		public void reset ()
		{
			casee.transform.localPosition = new Vector3 (0, -2, 0);
			casee.current.applyRootMotion = true;
			casee.transform.localRotation = Quaternion.Euler (new Vector3 (-26, 54, -19));
			casee.gameObject.SetActive (false);
		}

		public void Open ()
		{
			casee.gameObject.SetActive (true);
			casee.Play ("Open");
		}
	}
}
