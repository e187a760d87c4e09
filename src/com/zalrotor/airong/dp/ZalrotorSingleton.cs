using UnityEngine;

namespace com.zalrotor.airong.dp
{
	// A MonoBehaviour singleton: made on first use on its own GameObject, kept across scenes.
	public class ZalrotorSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T ME
		{
			get
			{
				// AddComponent runs Awake straight away, and Awake stores the instance, so the
				// getter returns the new component.
				if (instance == null)
				{
					var go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					go.AddComponent<T>();
				}
				return instance;
			}
		}

		/// <summary>
		/// Subclasses that override Awake must call this base, or instance stays null. A second
		/// component does not replace the first.
		/// </summary>
		public virtual void Awake()
		{
			if (instance == null) instance = this as T;
		}

		public virtual void OnDestroy()
		{
			if (instance == this) instance = null;
		}
	}
}
