/*
 * Prize animation contract: reset, play and end the animation.
 */
namespace com.zalrotor.zenmeria.components.prizes {
	public interface PrizeAnimation {
		void Reset();
		void Play();
		void EndAnima();
	}
}
