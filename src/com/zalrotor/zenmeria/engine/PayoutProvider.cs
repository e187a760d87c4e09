/*
 * Reports a single integer payout through a read-only property.
 */
namespace com.zalrotor.zenmeria.engine {
	public interface PayoutProvider {
		int payout { get; }
	}
}
