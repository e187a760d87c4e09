using com.zalrotor.airong.error;

namespace com.zalrotor.airong.dp
{
	// A flag that must be produced before it is consumed, and remembers having been consumed.
	public class BoolAsserter
	{
		public bool get { get; private set; }
		public bool everConsumed { get; private set; }

		public void produce()
		{
			if (!tryProduce()) throw new ZalrotorException("already produced");
		}

		public void consume()
		{
			if (!tryConsume()) throw new ZalrotorException("nothing to consume");
		}

		public bool tryProduce()
		{
			if (get) return false;
			get = true;
			return true;
		}

		/// <summary>
		/// everConsumed turns true on the first successful consume, and nothing here clears it
		/// again.
		/// </summary>
		public bool tryConsume()
		{
			if (!get) return false;
			get = false;
			everConsumed = true;
			return true;
		}

		public override string ToString() => get.ToString();
	}
}
