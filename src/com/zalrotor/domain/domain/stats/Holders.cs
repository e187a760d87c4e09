using System.Collections.Generic;
using System.Linq;

namespace com.zalrotor.domain.domain.stats
{
	// The holders that the HUD holds back, and their sums.
	public class Holders
	{
		private readonly List<Holder> holders = new List<Holder>();

		public void push(Holder holder)
		{
			holders.Add(holder);
		}

		public void clear()
		{
			holders.Clear();
		}

		public bool empty => holders.Count == 0;

		/// <summary>
		/// An empty Holders answers 0 coins and 0 powers.
		/// </summary>
		public int coins => holders.Sum(h => h.coins);

		public int powers => holders.Sum(h => h.powers);
	}
}
