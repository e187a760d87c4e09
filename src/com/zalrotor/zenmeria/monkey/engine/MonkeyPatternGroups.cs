/*
 * Defines the five prize groups for the monkey game and lists them in ALL. The two numbers are
 * passed to PatternGroup as given, and the second rises from 50 for BINGO to 8000 for JACKPOT.
 */
using System.Collections.Generic;

using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.monkey.engine {

	public abstract class MonkeyPatternGroups {
		
		public static readonly PatternGroup BINGO = new PatternGroup("BINGO", 1, 50, false);
		public static readonly PatternGroup FUJI = new PatternGroup("FUJI", 2, 200, false);
		public static readonly PatternGroup YING_YANG = new PatternGroup("YING_YANG", 2, 250, false);
		public static readonly PatternGroup MONKEY = new PatternGroup("MONKEY", 2, 800, false);
		public static readonly PatternGroup JACKPOT = new PatternGroup("JACKPOT", 3, 8000, false);

		public static readonly List<PatternGroup> ALL = new List<PatternGroup> {
			BINGO,
			FUJI,
			YING_YANG,
			MONKEY,
			JACKPOT
		};
	}
}
