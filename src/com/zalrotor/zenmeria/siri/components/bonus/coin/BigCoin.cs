/*
 * Sets up a 3D coin for display over other renderers and flies it off. Awake applies shaders, a
 * sorting order of 500, a uniform scale of 40 and a 90° tilt on x. AnimateToHud then spins, hops
 * and shrinks the coin, and destroys it.
 */
using UnityEngine;
using com.zalrotor.zenmeria.components;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.dictio;
using DG.Tweening;

namespace com.zalrotor.zenmeria.siri.components.bonus.coin {
    public class BigCoin : ZENMERIAComponent {

        void Awake() {
			GameObjectUtils.AddShadersToObject (transform, true);

			var render = GetComponent<Renderer>();
			render.sortingOrder = 500;

			transform.localScale = new Vector3(40, 40, 40);
			transform.rotation = Quaternion.Euler (new Vector3 (90f, 0f, 0f));
		}

		public void AnimateToHud() {
			// An endless 0.3 s spin about z, kept running while the coin hops and shrinks.
			transform.DORotate(new Vector3(90f, 0f, 360f), 0.3f, RotateMode.FastBeyond360)
				.SetLoops (-1, LoopType.Restart)
				.SetEase(Ease.InOutQuad);

			// One jump of power 2 that ends 1.9 units higher over 1 s; the shrink starts at 0.4 s
			// and lasts 0.6 s, so KillCoin runs as the jump ends.
			transform.DOJump(new Vector3(transform.position.x, transform.position.y + 1.9f , transform.position.z), 2, 1, 1f, false); 
			transform.DOScale(Statics.VECTOR3_ZERO, 0.6f).SetDelay(0.4f).SetEase(Ease.InQuad).OnComplete(KillCoin);
		}

		public void KillCoin() {
			Destroy(gameObject);
		}
	}
}
