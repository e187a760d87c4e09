/*
 * Game-time timers kept in one static list: each new timer joins it, and MainThread.update calls
 * tick once per frame with that frame's milliseconds.
 */
using System;
using System.Collections.Generic;

namespace com.zalrotor.airong.threads
{
	// Calls back every interval (milliseconds of game time) while running; a once() timer calls back one time.
	public class SimpleTimer
	{
		private static readonly List<SimpleTimer> timers = new List<SimpleTimer>();

		private readonly Action callback;
		private readonly bool repeat;
		private long elapsed;
		private bool running;

		public long interval { get; set; }

		public SimpleTimer(long interval, bool running, Action callback) : this(interval, running, callback, true)
		{
		}

		private SimpleTimer(long interval, bool running, Action callback, bool repeat)
		{
			this.interval = interval;
			this.callback = callback;
			this.repeat = repeat;
			timers.Add(this);
			if (running) resume();
		}

		public static SimpleTimer once(long interval, Action callback)
		{
			return new SimpleTimer(interval, true, callback, false);
		}

		public void resume()
		{
			running = true;
		}

		internal static void tick(long millis)
		{
			// Iterates over a copy so that callbacks can create timers, and once timers can leave
			// the list, during the loop.
			foreach (var timer in timers.ToArray())
			{
				if (!timer.running) continue;
				timer.elapsed += millis;
				// E.g. interval 100 with 16 ms frames fires on the 7th tick (112 ms); the 12 ms
				// overshoot is dropped when elapsed resets to 0.
				if (timer.elapsed < timer.interval) continue;
				timer.elapsed = 0;
				if (!timer.repeat)
				{
					timer.running = false;
					timers.Remove(timer);
				}
				timer.callback();
			}
		}
	}
}
