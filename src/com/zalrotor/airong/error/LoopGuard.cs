namespace com.zalrotor.airong.error
{
	// Counts the turns of a loop and throws once it goes past its limit.
	public class LoopGuard
	{
		private readonly int limit;
		private int turns;

		public LoopGuard(int limit)
		{
			this.limit = limit;
		}

		public bool loop()
		{
			// With limit 3, calls 1 to 3 pass and the fourth throws. It always returns true, so it
			// can sit in a while condition.
			if (++turns > limit) throw new ZalrotorException("loop guard: more than " + limit + " turns");
			return true;
		}
	}
}
