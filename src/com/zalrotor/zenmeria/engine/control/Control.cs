/*
 * Ranks a value against another T; the in parameter lets a Control<Base> serve where a
 * Control<Derived> is expected.
 */
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.engine.control {
	public interface Control<in T> {
		bool betterThan(T t);
	}
}
