/*
 * Extra-ball visual with its own particle effect. Initiate builds the "ExtraBallParticle" prefab
 * as a ZalrotorParticle under this object, and Draw tweens the ball to a target scale and position
 * while replaying the particles.
 */
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.balls {
	public class ExtraBall: ZENMERIAComponent {
		private ZalrotorParticle particles;

		public void Initiate(AssetController ac) {
			var particlesPrefab = ac.GetAsset<GameObject>("ExtraBallParticle");
			var extraBallParticles = Instantiate(particlesPrefab);

			particles = extraBallParticles.AddComponent<ZalrotorParticle>().Initiate(transform, 0);
			extraBallParticles.transform.parent = transform;
			particles.transform.parent = transform;
		}

		/// <summary>
		/// Requires Initiate first, since particles is only set there; speed is the tween duration
		/// in seconds.
		/// </summary>
		public void Draw(Vector3 scale, float speed, Vector3 position) {
			if (transform == null) return;
			transform.DOScale(scale, speed);
			transform.DOLocalMove(position, speed);

			particles.transform.localPosition = new Vector3(-0.9f, 0.4f, 10f);
			particles.transform.localScale = new Vector3(1f, 1f , 1f);
			particles.PlayParticles(false, 0f);
		}
	}
}
