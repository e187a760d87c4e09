/*
 * Base for the level-up rewards decoded from the server; each subclass grants itself in collect.
 */
using com.zalrotor.domain.domain;

namespace com.zalrotor.zenmeria.domain.level {
	public abstract class LevelUpItem : ReplyDto {
		internal abstract void collect();
	}
}
