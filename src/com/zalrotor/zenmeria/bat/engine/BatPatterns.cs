/*
 * Defines the Bat patterns: the full-card jackpot, twelve single lines (5 rows, 5 columns, 2
 * diagonals) in BINGO, and every set of 2, 3 or 4 lines, built by combineLines into the larger
 * groups. Match strings read the 25 slots row by row, with X marking a slot. ALL_PATTERNS starts
 * with the jackpot, followed by the rest ordered by descending group priority.
 */
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.engine {
	public abstract class BatPatterns {
		/// <summary>
		/// The jackpot is linked to JackpotController.
		/// </summary>
		public static readonly Pattern JACKPOT = new Pattern(BatPatternGroups.JACKPOT, "JACKPOT", "XXXXXXXXXXXXXXXXXXXXXXXXX").withLinkage(JackpotController.ME);

		public static readonly Pattern LINE_1 = new Pattern(BatPatternGroups.BINGO, "LINE_1", "XXXXX____________________");
		public static readonly Pattern LINE_2 = new Pattern(BatPatternGroups.BINGO, "LINE_2", "_____XXXXX_______________");
		public static readonly Pattern LINE_3 = new Pattern(BatPatternGroups.BINGO, "LINE_3", "__________XXXXX__________");
		public static readonly Pattern LINE_4 = new Pattern(BatPatternGroups.BINGO, "LINE_4", "_______________XXXXX_____");
		public static readonly Pattern LINE_5 = new Pattern(BatPatternGroups.BINGO, "LINE_5", "____________________XXXXX");
		public static readonly Pattern COLUMN_1 = new Pattern(BatPatternGroups.BINGO, "COLUMN_1", "X____X____X____X____X____");
		public static readonly Pattern COLUMN_2 = new Pattern(BatPatternGroups.BINGO, "COLUMN_2", "_X____X____X____X____X___");
		public static readonly Pattern COLUMN_3 = new Pattern(BatPatternGroups.BINGO, "COLUMN_3", "__X____X____X____X____X__");
		public static readonly Pattern COLUMN_4 = new Pattern(BatPatternGroups.BINGO, "COLUMN_4", "___X____X____X____X____X_");
		public static readonly Pattern COLUMN_5 = new Pattern(BatPatternGroups.BINGO, "COLUMN_5", "____X____X____X____X____X");
		public static readonly Pattern DIAGONAL_1 = new Pattern(BatPatternGroups.BINGO, "DIAGONAL_1", "X_____X_____X_____X_____X");
		public static readonly Pattern DIAGONAL_2 = new Pattern(BatPatternGroups.BINGO, "DIAGONAL_2", "____X___X___X___X___X____");

		public static readonly List<Pattern> LINES = new List<Pattern> {
			LINE_1, LINE_2, LINE_3, LINE_4, LINE_5, COLUMN_1, COLUMN_2, COLUMN_3, COLUMN_4, COLUMN_5, DIAGONAL_1, DIAGONAL_2
		};

		/// <summary>
		/// Indexed by line count. Index 0 is unused, and the length of 5 makes sets of 5 or more
		/// lines get no pattern.
		/// </summary>
		private static readonly PatternGroup[] GROUPS_BY_LINES = {
			null, BatPatternGroups.BINGO, BatPatternGroups.DOUBLE_BINGO, BatPatternGroups.TRIPLE_BINGO, BatPatternGroups.QUADRUPLE_BINGO
		};

		/// <summary>
		/// Static fields initialize in text order, so this must stay below LINES and
		/// GROUPS_BY_LINES, or combineLines would see null.
		/// </summary>
		public static readonly List<Pattern> ALL_PATTERNS = combineLines();

		// Every set of 2, 3 or 4 lines is a pattern of its group, parent of the sets one line smaller; the jackpot is parent of the sets of 4.
		private static List<Pattern> combineLines() {
			var byMask = new SortedDictionary<int, Pattern>();
			// Bit i of the mask selects LINES[i], giving 4095 masks. For example, mask 5 is LINE_1
			// and LINE_3, with id "LINE_1+LINE_3". In all, 12 + 66 + 220 + 495 = 793 sets are
			// kept.
			for (int mask = 1; mask < 1 << LINES.Count; mask++) {
				Pattern[] lines = LINES.Where((line, i) => (mask & 1 << i) != 0).ToArray();
				// A single line reuses its own Pattern object.
				if (lines.Length == 1)
					byMask[mask] = lines[0];
				else if (lines.Length < GROUPS_BY_LINES.Length)
					byMask[mask] = new Pattern(GROUPS_BY_LINES[lines.Length], string.Join("+", lines.Select(line => line.id)), Pattern.mergeMatchString(lines));
			}

			foreach (KeyValuePair<int, Pattern> entry in byMask) {
				if (entry.Value.group == BatPatternGroups.QUADRUPLE_BINGO) {
					entry.Value.addParent(JACKPOT);
					continue;
				}
				// Sets of 1 to 3 lines link to each superset with one more line. That superset has
				// at most 4 lines, so it is always present in byMask.
				for (int i = 0; i < LINES.Count; i++)
					if ((entry.Key & 1 << i) == 0)
						entry.Value.addParent(byMask[entry.Key | 1 << i]);
			}

			// SortedDictionary yields the sets in mask order, and OrderByDescending is stable, so
			// patterns of equal priority keep that order.
			return new List<Pattern> { JACKPOT }.Concat(byMask.Values.OrderByDescending(p => p.group.priority)).ToList();
		}
	}
}
