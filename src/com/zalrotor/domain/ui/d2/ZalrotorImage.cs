/*
 * Thin wrapper over the Image on the same object that caches it and sets its sprite, aspect flag
 * and enabled state.
 */
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;

namespace com.zalrotor.domain.ui.d2 {
	public class ZalrotorImage : ZalrotorComponent {

		public Image image {get; private set;}

		public void Awake() {
			image = GetComponent<Image>();
			this.image.preserveAspect = true;
		}
		public ZalrotorImage SetSprite (Sprite sprite, bool preserveAspect = true) {
			// Covers SetSprite running before Awake, which Unity defers while the object is
			// inactive. Returning this allows chaining.
			if(null == image) image = GetComponent<Image>();
			this.image.sprite = sprite;
			this.image.preserveAspect = preserveAspect;
			return this;
		}

		public void Enable() {
			image.enabled=true;
		}

		public void Disable() {
			image.enabled=false;
		}
	}
}
