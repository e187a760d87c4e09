/*
 * Runs the background for the bonus-wheel transition. Awake sets the sky gradient on the BG child
 * and creates a cloud particle object from a prefab, placed at (0, 300, 1075). Init turns the
 * clouds on and starts them, and Close stops and hides them and disables the transition canvas.
 * Awake must run before either, because both use the particle field it fills.
 */
using com.zalrotor.zenmeria.components;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.utils;
using DG.Tweening;

using UnityEngine;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.main;

namespace com.zalrotor.zenmeria.siri.components.bonus.transition {
    public class BonusWheelTransitionController : ZENMERIAComponent {


		private ZalrotorParticle particleCloud;
		
		void Awake() {
            transform.FindChild("BG").gameObject.AddComponent<ZalrotorImage>().SetSprite(SiriAssetController.ME.GetSprite("skygradient1"), false);

			var particleCloud_ = (GameObject)Instantiate(SiriAssetController.ME.GetAsset<GameObject>("particlecloud"));
			particleCloud = particleCloud_.AddComponent<ZalrotorParticle>();
			particleCloud.transform.localPosition = new Vector3(0, 300, 1075);
		}

		public void Init() {
			particleCloud.gameObject.SetActive(true);
			// Initiate is given this transform and 120 before playback starts, so Init is the step
			// that attaches the clouds to the transition each time.
			particleCloud.Initiate(transform, 120);
			particleCloud.PlayParticles(true, 0);
		}

		public void Close() {
			particleCloud.StopParticles();
			particleCloud.gameObject.SetActive(false);
			// Close also switches off the shared transition canvas, so the transition stays hidden
			// until other code enables that canvas again.
			SiriView.ME.canvasTransition.enabled = false;
		}
	}
}
