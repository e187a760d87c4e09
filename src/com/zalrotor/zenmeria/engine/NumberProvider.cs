/*
 * Gives the number at a line and column, or all numbers as a list.
 */
using System.Collections.Generic;

namespace com.zalrotor.zenmeria.engine {
	public interface NumberProvider {
		int provide(int line, int column);
		List<int> getNumbers();
	}
}
