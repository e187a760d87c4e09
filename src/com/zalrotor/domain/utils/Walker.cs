/*
 * Keeps the last two pushed values with their times. get returns the newer value plus (previous −
 * newer) / elapsed for each millisecond since the last push, capped at the previous value.
 */
using System;
namespace com.zalrotor.domain.utils {
	public class Walker {
	
		private double v1, v2;
		private DateTime t1, t2;
		private double diffPerMillis = 0;
		private bool dryDescent = false;

		public Walker withDryDescent() {
			dryDescent = true;
			return this;
		}

		public Walker(double v1) {
			this.v1 = v1;
			t1 = DateTime.Now;
		}

		public void push(double v) {
			v2 = v1;
			v1 = v;
			t2 = t1;
			t1 = DateTime.Now;
			double elaspedMillis = (t1 - t2).TotalMilliseconds;
			// A zero or negative interval, or any rise when dryDescent is on, drops the new value,
			// so get stays at the previous one.
			if (elaspedMillis <= 0 || (dryDescent && v2 < v1)) {
				diffPerMillis = 0;
				v1 = v2;
			}
			else {
				diffPerMillis = (v2 - v1) / elaspedMillis;
			}
		}

		public double get() {
			// Example: pushing 100 and then 80 one second later gives 0.02 per ms, so get reads 90
			// after 500 ms and 100 from 1000 ms on. Before the first push v2 is 0, so get returns
			// at most 0.
			return Math.Min(v2, v1 + diffPerMillis * (DateTime.Now - t1).TotalMilliseconds);
		}

	}
}
