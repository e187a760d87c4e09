/*
 * Defines the card patterns for the monkey game, each tied to a group in MonkeyPatternGroups.
 * Every mask is a 25-character string read as a row-major 5x5 grid. For example, LINE_1 fills
 * indexes 0–4 and COLUMN_1 fills every fifth index. Patterns that cover the centre cell, index 12,
 * mark it with O instead of X. ALL_PATTERNS lists all 17 patterns.
 */
using System.Collections.Generic;

using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.monkey.engine {

	public abstract class MonkeyPatterns {

		/// <summary>
		/// Must stay declared first. Static initializers run in textual order, so the later
		/// addParent(JACKPOT) calls would receive null if this moved below them.
		/// </summary>
		public static readonly Pattern JACKPOT = new Pattern(MonkeyPatternGroups.JACKPOT, "JACKPOT", "__X___XXX_XXOXX_XXX__XXX_").withLinkage(JackpotController.ME);
		/// <summary>
		/// FUJI's mask is JACKPOT's mask with the bottom rows cleared.
		/// </summary>
		public static readonly Pattern FUJI = new Pattern(MonkeyPatternGroups.FUJI, "FUJI", "__X___XXX_XXOXX__________").addParent(JACKPOT);
		public static readonly Pattern YING_YANG = new Pattern(MonkeyPatternGroups.YING_YANG, "YING_YANG", "__X___X_X_X___X_X_X___X__").addParent(JACKPOT);
		public static readonly Pattern MONKEY = new Pattern(MonkeyPatternGroups.MONKEY, "MONKEY", "______XXX_X___X_XXX__XXX_").addParent(JACKPOT);
		
		public static readonly Pattern LINE_1 = new Pattern(MonkeyPatternGroups.BINGO, "LINE_1", "XXXXX____________________").addParent(JACKPOT);
		public static readonly Pattern LINE_2 = new Pattern(MonkeyPatternGroups.BINGO, "LINE_2", "_____XXXXX_______________").addParent(JACKPOT);
		/// <summary>
		/// This is the only line pattern whose parent is FUJI. Every other line, column, diagonal
		/// and CORNERS points to JACKPOT.
		/// </summary>
		public static readonly Pattern LINE_3 = new Pattern(MonkeyPatternGroups.BINGO, "LINE_3", "__________XXOXX__________").addParent(FUJI);
		public static readonly Pattern LINE_4 = new Pattern(MonkeyPatternGroups.BINGO, "LINE_4", "_______________XXXXX_____").addParent(JACKPOT);
		public static readonly Pattern LINE_5 = new Pattern(MonkeyPatternGroups.BINGO, "LINE_5", "____________________XXXXX").addParent(JACKPOT);
		public static readonly Pattern COLUMN_1 = new Pattern(MonkeyPatternGroups.BINGO, "COLUMN_1", "X____X____X____X____X____").addParent(JACKPOT);
		public static readonly Pattern COLUMN_2 = new Pattern(MonkeyPatternGroups.BINGO, "COLUMN_2", "_X____X____X____X____X___").addParent(JACKPOT);
		public static readonly Pattern COLUMN_3 = new Pattern(MonkeyPatternGroups.BINGO, "COLUMN_3", "__X____X____O____X____X__").addParent(JACKPOT);
		public static readonly Pattern COLUMN_4 = new Pattern(MonkeyPatternGroups.BINGO, "COLUMN_4", "___X____X____X____X____X_").addParent(JACKPOT);
		public static readonly Pattern COLUMN_5 = new Pattern(MonkeyPatternGroups.BINGO, "COLUMN_5", "____X____X____X____X____X").addParent(JACKPOT);
		public static readonly Pattern DIAGONAL_1 = new Pattern(MonkeyPatternGroups.BINGO, "DIAGONAL_1", "X_____X_____O_____X_____X").addParent(JACKPOT);
		public static readonly Pattern DIAGONAL_2 = new Pattern(MonkeyPatternGroups.BINGO, "DIAGONAL_2", "____X___X___O___X___X____").addParent(JACKPOT);
		public static readonly Pattern CORNERS = new Pattern(MonkeyPatternGroups.BINGO, "CORNERS", "X___X_______________X___X").addParent(JACKPOT);

		public static readonly List<Pattern> ALL_PATTERNS = new List<Pattern> {
			JACKPOT,
			FUJI,
			YING_YANG,
			MONKEY,
			LINE_1,
			LINE_2,
			LINE_3,
			LINE_4,
			LINE_5,
			COLUMN_1,
			COLUMN_2,
			COLUMN_3,
			COLUMN_4,
			COLUMN_5,
			DIAGONAL_1,
			DIAGONAL_2,
			CORNERS
		};
	}
}
