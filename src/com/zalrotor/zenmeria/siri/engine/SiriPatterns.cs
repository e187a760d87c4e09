/*
 * Defines the 16 Siri patterns as 25-character masks over the 5x5 card, read row by row, where X
 * marks a required cell. Each smaller pattern is linked to a parent through addParent, and
 * SiriDraw uses these links to subtract full children's payouts. Only JACKPOT is linked to
 * JackpotController.
 */
using System.Collections.Generic;
using pvbengine = com.zalrotor.zenmeria.engine;
using pvbjackpots = com.zalrotor.zenmeria.domain.jackpots;

namespace com.zalrotor.zenmeria.siri.engine {
	public abstract class SiriPatterns {

		/// <summary>
		/// The rows read X_X_X, _XXX_, XXXXX, _XXX_, X_X_X.
		/// </summary>
		public static readonly pvbengine.Pattern JACKPOT = new pvbengine.Pattern(SiriPatternGroups.JACKPOT, "JACKPOT", "X_X_X_XXX_XXXXX_XXX_X_X_X", 5, 5).withLinkage(pvbjackpots.JackpotController.ME);
		public static readonly pvbengine.Pattern CROSS = new pvbengine.Pattern(SiriPatternGroups.CROSS, "CROSS", "__X____X__XXXXX__X____X__", 5, 5);
		/// <summary>
		/// EX and BOX both sit under JACKPOT, and both masks fall inside JACKPOT's cells.
		/// </summary>
		public static readonly pvbengine.Pattern EX = new pvbengine.Pattern(SiriPatternGroups.EX, "EX", "X___X_X_X___X___X_X_X___X", 5, 5).addParent(JACKPOT);
		public static readonly pvbengine.Pattern BOX = new pvbengine.Pattern(SiriPatternGroups.BOX, "BOX", "______XXX__XXX__XXX______", 5, 5).addParent(JACKPOT);

		/// <summary>
		/// Lines and columns belong to the BINGO group; LINE_1 covers cells 0-4, the top row.
		/// </summary>
		public static readonly pvbengine.Pattern LINE_1 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "LINE_1", "XXXXX____________________", 5, 5).addParent(JACKPOT);
		public static readonly pvbengine.Pattern LINE_2 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "LINE_2", "_____XXXXX_______________", 5, 5).addParent(JACKPOT);
		/// <summary>
		/// The middle row and middle column hang under CROSS, whose mask is exactly their union.
		/// </summary>
		public static readonly pvbengine.Pattern LINE_3 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "LINE_3", "__________XXXXX__________", 5, 5).addParent(CROSS);
		public static readonly pvbengine.Pattern LINE_4 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "LINE_4", "_______________XXXXX_____", 5, 5).addParent(JACKPOT);
		public static readonly pvbengine.Pattern LINE_5 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "LINE_5", "____________________XXXXX", 5, 5).addParent(JACKPOT);
		public static readonly pvbengine.Pattern COLUMN_1 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "COLUMN_1", "X____X____X____X____X____", 5, 5).addParent(JACKPOT);
		public static readonly pvbengine.Pattern COLUMN_2 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "COLUMN_2", "_X____X____X____X____X___", 5, 5).addParent(JACKPOT);
		public static readonly pvbengine.Pattern COLUMN_3 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "COLUMN_3", "__X____X____X____X____X__", 5, 5).addParent(CROSS);
		public static readonly pvbengine.Pattern COLUMN_4 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "COLUMN_4", "___X____X____X____X____X_", 5, 5).addParent(JACKPOT);
		public static readonly pvbengine.Pattern COLUMN_5 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "COLUMN_5", "____X____X____X____X____X", 5, 5).addParent(JACKPOT);
		/// <summary>
		/// Both diagonals hang under EX, which is their union.
		/// </summary>
		public static readonly pvbengine.Pattern DIAGONAL_1 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "DIAGONAL_1", "X_____X_____X_____X_____X", 5, 5).addParent(EX);
		public static readonly pvbengine.Pattern DIAGONAL_2 = new pvbengine.Pattern(SiriPatternGroups.BINGO, "DIAGONAL_2", "____X___X___X___X___X____", 5, 5).addParent(EX);

		/// <summary>
		/// SiriGameEngine takes this list as allPatterns.
		/// </summary>
		public static readonly List<pvbengine.Pattern> ALL_PATTERNS = new List<pvbengine.Pattern>() { JACKPOT, EX, CROSS, BOX, LINE_1, LINE_2, LINE_3, LINE_4, LINE_5, COLUMN_1, COLUMN_2, COLUMN_3, COLUMN_4, COLUMN_5, DIAGONAL_1, DIAGONAL_2 };
	}

}
