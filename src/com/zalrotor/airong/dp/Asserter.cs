using com.zalrotor.airong.error;

namespace com.zalrotor.airong.dp
{
	// Holds one value at a time: produce() fills it, consume() empties it; the wrong move is an error.
	public class Asserter<T>
	{
		private T value;

		public bool setd { get; private set; }
		public bool idle => !setd;

		public T get => value;

		/// <summary>
		/// A write-only setter that skips the produce check. It marks the holder set even when the
		/// value is default(T).
		/// </summary>
		public T set
		{
			set { this.value = value; setd = true; }
		}

		public void produce(T v)
		{
			if (setd) throw new ZalrotorException("already produced: " + value);
			set = v;
		}

		public bool tryProduce(T v)
		{
			if (setd) return false;
			set = v;
			return true;
		}

		public T consume()
		{
			if (!setd) throw new ZalrotorException("nothing to consume");
			return tryConsume();
		}

		/// <summary>
		/// Returns default(T) when idle instead of throwing. The holder is always idle afterwards.
		/// </summary>
		public T tryConsume()
		{
			T v = value;
			reset();
			return v;
		}

		public void reset()
		{
			value = default(T);
			setd = false;
		}

		/// <summary>
		/// An idle holder prints "idle"; a holder set to null prints an empty string.
		/// </summary>
		public override string ToString() => setd ? "" + value : "idle";
	}
}
