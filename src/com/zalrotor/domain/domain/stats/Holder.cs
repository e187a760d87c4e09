namespace com.zalrotor.domain.domain.stats
{
	// Money that the HUD holds back from the shown stats until it is paid out (a round, a power-up's payout).
	public interface Holder
	{
		/// <summary>
		/// Values may be negative, as a stake is, and Holders sums them as they are.
		/// </summary>
		int coins { get; }
		int powers { get; }
	}
}
