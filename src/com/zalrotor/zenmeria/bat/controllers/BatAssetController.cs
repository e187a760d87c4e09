/*
 * Gives singleton access: ME returns the cached instance, else one found in the scene, else a new
 * one on a hidden holder that is not saved. Awake keeps the first instance and destroys the game
 * object of any later duplicate.
 */
namespace com.zalrotor.zenmeria.bat.controllers {
	using com.zalrotor.domain.controllers;
	using UnityEngine;

	public class BatAssetController : AssetController {
		
		private static BatAssetController me;
		
		
		public static BatAssetController ME {
			get {
				if (me != null) return me;
				
				me = FindObjectOfType<BatAssetController>();
				if (me != null) return me;
				
				GameObject holder = new GameObject();
				holder.hideFlags = HideFlags.HideAndDontSave;
				me = holder.AddComponent<BatAssetController>();
				return me;
			}
		}
		
		
		public virtual void Awake() {
			if (me == null || me == this)
				me = this;
			else
				Destroy(gameObject);
		}
		
	}
}
