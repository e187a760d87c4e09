using System.Collections.Generic;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.engine {
	// The n-th bingo of a round pays the group of n lines; the siblings of a group give way to the first one made.
	public abstract class BatPatternGroups {
		public static readonly PatternGroup BINGO = new PatternGroup("BINGO", 1, 30, true);
		public static readonly PatternGroup DOUBLE_BINGO = new PatternGroup("DOUBLE_BINGO", 2, 100, true);
		public static readonly PatternGroup TRIPLE_BINGO = new PatternGroup("TRIPLE_BINGO", 3, 300, true);
		public static readonly PatternGroup QUADRUPLE_BINGO = new PatternGroup("QUADRUPLE_BINGO", 4, 1000, true);
		public static readonly PatternGroup JACKPOT = new PatternGroup("JACKPOT", 5, 5000, false);
		/// <summary>
		/// Ordered from one line up to the jackpot.
		/// </summary>
		public static readonly List<PatternGroup> ALL = new List<PatternGroup> { BINGO, DOUBLE_BINGO, TRIPLE_BINGO, QUADRUPLE_BINGO, JACKPOT };
	}
}
