/*
 * Contract for a panel that reacts to each draw's Payout and can be reset.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.components.balls.d2balls {
	public interface RegularBallsPanel {
		void OnDraw(Payout draw);
		void Reset();
	}
}
