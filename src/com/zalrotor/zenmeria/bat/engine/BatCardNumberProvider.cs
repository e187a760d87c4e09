using System.Collections.Generic;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.engine {
	// Column c of the card takes numbers 1+15c..15+15c; the balls are the first 10 of each column's shuffle.
	public class BatCardNumberProvider : NumberProvider {
		/// <summary>
		/// One bucket per column, each shuffled once at construction.
		/// </summary>
		private readonly NumberBucket[] buckets = new NumberBucket[5];

		public BatCardNumberProvider() {
			for (int i = 0; i < 5; i++) {
				buckets[i] = new NumberBucket(1 + i * 15, 15 + i * 15);
				buckets[i].Shuffle();
			}
		}

		/// <summary>
		/// Line indexes into the column's shuffle, so it must be below 15.
		/// </summary>
		public int provide(int line, int column) {
			return buckets[column][line];
		}

		public List<int> getNumbers() {
			List<int> ret = new List<int>();
			for (int i = 0; i < 5; i++)
				for (int j = 0; j < 10; j++)
					ret.Add(buckets[i][j]);
			return ret;
		}
	}
}
