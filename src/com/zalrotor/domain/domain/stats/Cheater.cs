using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.stats
{
	// Keeps an int masked in memory, so that a memory editor can't find and change it.
	public class Cheater
	{
		/// <summary>
		/// Each instance has its own random mask, so equal values are stored differently.
		/// </summary>
		private readonly int mask = (int) (RandomUtils.generateRandom() * int.MaxValue);
		private int masked;

		public Cheater(int value)
		{
			this.value = value;
		}

		public int value
		{
			// XOR with the same mask gives the value back. For example, 5 ^ 3 = 6 and 6 ^ 3 = 5.
			get => masked ^ mask;
			set => masked = value ^ mask;
		}
	}
}
