/*
 * Shows a large 3D coin drawn above other sprites (sorting order 500), scaled to 40 and turned 90°
 * on x to lie flat. AnimateToHud spins it, hops it 1.9 units up and shrinks it to nothing. Then it
 * destroys the coin.
 */
using UnityEngine;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.components;
using DG.Tweening;
using com.zalrotor.airong.utils;


namespace com.zalrotor.zenmeria.monkey.components.bonus.coin
{
	public class BigCoin : ZENMERIAComponent
	{
		void Awake()
		{
			GameObjectUtils.AddShadersToObject(transform, true);
			Renderer r = GetComponent<Renderer>();
			r.sortingOrder = 500;
			transform.localScale = new Vector3(40f,40f,40f);
			transform.rotation = Quaternion.Euler(90f,0f,0f);
		
		}
		public void AnimateToHud()
		{
			// A full turn on z every 0.3 s, looping until the coin is destroyed.
			transform.DORotate(new Vector3(90,0,360), 0.3f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
			transform.DOJump( new Vector3(transform.position.x,transform.position.y + 1.9f,transform.position.z), 2 , 1, 1.0f).SetEase(Ease.Linear);
			// Shrinking starts 0.4 s into the 1 s hop and ends with it, then KillCoin destroys the
			// object.
			transform.DOScale(Statics.VECTOR3_ZERO, 0.6f).SetDelay(0.4f).SetEase(Ease.Linear).OnComplete(KillCoin);
		}
		
		public void KillCoin()
		{
			Destroy(gameObject);
		}
		
	}
	
}
