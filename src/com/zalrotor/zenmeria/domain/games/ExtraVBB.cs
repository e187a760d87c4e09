/*
 * Exposes the extra StatsAction an implementing game reports.
 */
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.games {
	public interface ExtraVBB {
		StatsAction extraStatsAction { get; }
	}
}
