using System;
using System.Collections;
using com.zalrotor.airong.threads;
using UnityEngine;

namespace com.zalrotor.airong.http
{
	// An HTTP GET: the callback gets (error, text) on the main thread.
	public static class HttpRetriever
	{
		public static void retrieve(string url, Action<string, string> callback)
		{
			// The coroutine needs a live MonoBehaviour, so the MainThread host object is created
			// first if it is absent.
			MainThread.initiate();
			MainThread.component.StartCoroutine(get(url, callback));
		}

		private static IEnumerator get(string url, Action<string, string> callback)
		{
			var www = new WWW(url);
			yield return www;
			// On failure the text passed is null; on success the error passed is null.
			callback(www.error, www.error == null ? www.text : null);
		}
	}
}
