/*
 * Counters for a power-up. ToString prints payout per occurrence with two decimals, which is not a
 * finite number when occurrences is zero.
 */
namespace com.zalrotor.zenmeria.engine.stats {
	public class PowerUpStats {
		public int occurrences;
		public int payout;
		public int multiples;
		public object previousRound;

		public override string ToString() {
			return "occs="+occurrences+" multiples="+multiples+" payout="+payout+" payout/occ="+string.Format("{0:N2}",(float)payout/occurrences);
		}
	}

}
