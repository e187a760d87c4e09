/*
 * Exception whose object message becomes text, with null staying null.
 */
using System;

namespace com.zalrotor.airong.error
{
	public class ZalrotorException : Exception
	{
		public ZalrotorException(object message = null) : base(message?.ToString())
		{
		}
	}
}
