using com.zalrotor.airong.error;

namespace com.zalrotor.airong.dp
{
	public static class Singleton
	{
		// The one-instance rule: a second instance of a singleton is an error.
		public static T enforce<T>(T current, T candidate) where T : class
		{
			// Passing the current instance again is allowed, so registering one object twice does
			// not throw.
			if (current != null && !ReferenceEquals(current, candidate))
				throw new ZalrotorException("singleton already set: " + typeof(T).Name);
			return candidate;
		}
	}
}
