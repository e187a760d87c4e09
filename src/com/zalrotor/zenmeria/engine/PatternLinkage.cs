/*
 * Hooks notified of a Pattern hit and its distance, before and after commit.
 */
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.engine {
	public interface PatternLinkage {
		void hitPreCommit(Pattern p, int distance);
		void hitPostCommit(Pattern p, int distance);
	}
}
