/*
 * Paytable contract: per-pattern card lookup and missing-mark clearing, plus round and full
 * clears.
 */
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.components.paytable {
	public interface Paytable {
		void ClearMissing(Pattern p);
		PaytableCard GetPaytableCard(Pattern p);
		void Clear();
		void ClearRound();
	}
}
