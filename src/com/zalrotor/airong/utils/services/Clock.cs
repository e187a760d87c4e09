/*
 * Measures milliseconds elapsed since the instance was created, from the difference of
 * DateTime.Now tick counts.
 */
using System;

namespace com.zalrotor.airong.utils.services
{
	public class Clock
	{
		public double millis()
		{
            return new TimeSpan(DateTime.Now.Ticks - ticks).TotalMilliseconds;
		}
        
        private readonly long ticks = DateTime.Now.Ticks;
    }
}
