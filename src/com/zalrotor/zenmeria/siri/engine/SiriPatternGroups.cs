using System.Collections.Generic;

namespace com.zalrotor.zenmeria.siri.engine {
	using engine = com.zalrotor.zenmeria.engine;
	using domain = com.zalrotor.zenmeria.domain.games;
	/// <summary>
	/// Declares the five pattern groups of the Siri game. ALL lists them in the order
	/// SiriValidation.print reports them.
	/// </summary>
	public abstract class SiriPatternGroups {
		public static readonly engine.PatternGroup BINGO = new engine.PatternGroup("BINGO", 1, 30, false);
		public static readonly engine.PatternGroup CROSS = new engine.PatternGroup("CROSS", 2, 200, false);
		public static readonly engine.PatternGroup EX = new engine.PatternGroup("EX", 2, 200, false);
		public static readonly engine.PatternGroup BOX = new engine.PatternGroup("BOX", 2, 200, false);
		public static readonly engine.PatternGroup JACKPOT = new engine.PatternGroup("JACKPOT", 3, 5000, false);
		public static readonly List<engine.PatternGroup> ALL = new List<engine.PatternGroup>() { BINGO, CROSS, EX, BOX, JACKPOT };
	}

}
