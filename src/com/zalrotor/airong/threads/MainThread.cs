/*
 * Lets other threads hand actions to Unity's main thread: invoke queues them, and
 * MainThreadComponent's Update calls update, which drains the queue and then advances SimpleTimer.
 * initiate must run before frames arrive. setMainThread must be called from the main thread, or
 * every invoke is queued until the next frame instead of running at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace com.zalrotor.airong.threads
{
	// Runs work handed from other threads inside the player loop, and drives the SimpleTimers.
	public static class MainThread
	{
		private static readonly Queue<Action> pending = new Queue<Action>();
		private static int mainThreadId = -1;

		public static MonoBehaviour component { get; private set; }

		public static void initiate()
		{
			if (component != null) return;
			var go = new GameObject("MainThread");
			UnityEngine.Object.DontDestroyOnLoad(go);
			component = go.AddComponent<MainThreadComponent>();
		}

		public static void setMainThread()
		{
			mainThreadId = Thread.CurrentThread.ManagedThreadId;
		}

		public static void invoke(Action action)
		{
			if (Thread.CurrentThread.ManagedThreadId == mainThreadId)
			{
				action();
				return;
			}
			lock (pending) pending.Enqueue(action);
		}

		internal static void update()
		{
			while (true)
			{
				Action action;
				lock (pending)
				{
					if (pending.Count == 0) break;
					action = pending.Dequeue();
				}
				action();
			}
			// Time.deltaTime is in seconds; a 16.7 ms frame ticks 16 after truncation.
			SimpleTimer.tick((long) (Time.deltaTime * 1000));
		}
	}
}
