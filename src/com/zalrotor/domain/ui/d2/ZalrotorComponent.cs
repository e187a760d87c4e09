/*
 * Base MonoBehaviour for the UI classes. It gives subclasses shortcuts to find objects by name or
 * by child path and get or add components on them. It can attach a ZalrotorImage that shows a
 * sprite fetched from an AssetController, and it can create child GameObjects with a RectTransform
 * and reset scale and position. On destroy it kills every DOTween tween on its transform and on
 * each descendant.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using DG.Tweening;

namespace com.zalrotor.domain.ui.d2 {
	public class ZalrotorComponent : MonoBehaviour {

		/// <summary>
		/// GameObject.Find searches only active objects and returns null when nothing matches. The
		/// named object must therefore exist and be active, or this line throws.
		/// </summary>
		protected T GameObjectGetComponent<T>(string name) where T: UnityEngine.Component {
			return GameObject.Find(name).GetComponent<T>();
		}

		protected T GameObjectAddComponent<T>(string name) where T : UnityEngine.Component {
			return GameObject.Find(name).AddComponent<T>();
		}
		
		/// <summary>
		/// A missing child makes FindChild return null, and the GetComponent call then throws.
		/// </summary>
		protected T TransformChildGetComponent<T>(Component parent, string name) where T: UnityEngine.Component {
			return parent.transform.FindChild(name).GetComponent<T>();
		}

		protected T TransformChildAddComponent<T>(Component parent, string name) where T: UnityEngine.Component {
			return parent.transform.FindChild(name).gameObject.AddComponent<T>();
		}

		protected T TransformChildGetComponent<T>(GameObject parent, string name) where T: UnityEngine.Component {
			return parent.transform.FindChild(name).GetComponent<T>();
		}

		protected T TransformChildAddComponent<T>(GameObject parent, string name) where T : UnityEngine.Component {
			return parent.transform.FindChild(name).gameObject.AddComponent<T>();
		}

		protected ZalrotorImage setChildSprite(Component parent, string name, AssetController ac, string sprite, bool preserveAspect = true) {
			// Passing parent.transform selects the Component overload. A new ZalrotorImage is
			// always added to the child, and SetSprite returns it.
			return TransformChildAddComponent<ZalrotorImage>(parent.transform, name).SetSprite(ac.GetSprite (sprite), preserveAspect);
		}

		protected ZalrotorImage setChildSprite(GameObject parent, string name, AssetController ac, string sprite, bool preserveAspect = true) {
			return TransformChildAddComponent<ZalrotorImage>(parent.transform, name).SetSprite(ac.GetSprite (sprite), preserveAspect);
		}

		protected ZalrotorImage setSprite(Component cp, AssetController ac, string sprite, bool preserveAspect = true) {
			return cp.gameObject.AddComponent<ZalrotorImage>().SetSprite(ac.GetSprite (sprite), preserveAspect);
		}

		protected ZalrotorImage setSprite(GameObject cp, AssetController ac, string sprite, bool preserveAspect = true) {
			return cp.AddComponent<ZalrotorImage>().SetSprite(ac.GetSprite (sprite), preserveAspect);
		}

		/// <summary>
		/// Subclasses that override this should call base so that the tweens are still killed.
		/// </summary>
		public virtual void OnDestroy() {
			KillAllTween(transform);
		}

		/// <summary>
		/// With no asset id or no AssetController, an empty object is created; otherwise a copy of
		/// the asset is instantiated. Either way it is parented and given a RectTransform if it
		/// lacks one. Its scale and anchored position are then set from the Statics constants after
		/// parenting, which replaces whatever SetParent kept.
		/// </summary>
		public virtual GameObject AddGameObject(Component parent, string objName = "", AssetController ac = null, string id = "") {
			GameObject go = "" == id || null == ac ? new GameObject() : (GameObject)UnityEngine.Object.Instantiate(ac.GetAsset<GameObject>(id));
			go.transform.SetParent (parent.transform);
			if(null == go.GetComponent<RectTransform>()) go.AddComponent<RectTransform>();
			go.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ONE;
			go.GetComponent<RectTransform>().anchoredPosition3D = Statics.VECTOR3_ZERO;
			if ("" != objName) go.name = objName;
			return go;
		}
		
		public virtual GameObject AddGameObject(GameObject parent, string objName = "", AssetController ac = null, string id = "") {
			GameObject go = "" == id || null == ac ? new GameObject() : (GameObject)UnityEngine.Object.Instantiate(ac.GetAsset<GameObject>(id));
			go.transform.SetParent (parent.transform);
			if(null == go.GetComponent<RectTransform>()) go.AddComponent<RectTransform>();
			go.GetComponent<RectTransform>().localScale = Statics.VECTOR3_ONE;
			go.GetComponent<RectTransform>().anchoredPosition3D = Statics.VECTOR3_ZERO;
			if ("" != objName) go.name = objName;
			return go;
		}

		/// <summary>
		/// Depth-first: DOKill runs on this transform, then the method recurses into each child, so
		/// a hierarchy of n transforms gets n calls.
		/// </summary>
		public static void KillAllTween(Transform t) {
			t.DOKill();
			foreach (Transform child in t) {
				KillAllTween(child);
			}
		}
	}
}
