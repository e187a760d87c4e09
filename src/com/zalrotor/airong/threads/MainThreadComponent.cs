using UnityEngine;

namespace com.zalrotor.airong.threads
{
	// The component that gives MainThread its frames.
	public class MainThreadComponent : MonoBehaviour
	{
		/// <summary>
		/// Unity calls this once per frame, and that frame is where queued work and timers run.
		/// </summary>
		private void Update()
		{
			MainThread.update();
		}
	}
}
