/*
 * Freezes a PatternState at one draw by copying its marks, distance, last-drawn marked slot,
 * suppression flags and last missing slot, while pattern is still read live from the state.
 * Distance 0 makes a pattern full and distance 1 makes it missing, each unless suppressed. The
 * payout properties return pattern.payout only in those cases.
 */
namespace com.zalrotor.zenmeria.engine {
    public class PatternProduce {
        readonly PatternState state;

        public Pattern pattern => state.pattern;

        public readonly PatternState.Mark[,] marks;

        public readonly int distance;

        public readonly BingoTuple markedLastDrawSlot;

        /// <summary>
        /// Unlike the other copied values, this field stays writable after construction.
        /// </summary>
        public BingoTuple lastMissingSlot;

        readonly bool forceFresh;

        public bool fresh => markedLastDrawSlot != null || forceFresh;

        public readonly bool supressedFull;
        public readonly bool supressedMissing;

        public bool missing => distance == 1 && !supressedMissing;

        public bool freshFull => fresh && full;

        public bool full => distance == 0 && !supressedFull;

        public int payout => full ? pattern.payout : 0;

        /// <summary>
        /// For example, distance 1 with supressedMissing false gives missingPayout equal to
        /// pattern.payout and payout 0.
        /// </summary>
        public int missingPayout => missing ? pattern.payout : 0;

        internal PatternProduce(PatternState state) {
            this.state = state;
            // The marks are cloned, so later writes to the state's marks do not change this
            // snapshot.
            marks = (PatternState.Mark[,]) state.marks.Clone();
            distance = state.distance;
            markedLastDrawSlot = state.markedLastDrawSlot;

            supressedFull = state.suppressedFull;
            supressedMissing = state.suppressedMissing;
            lastMissingSlot = state.lastMissingSlot;
            forceFresh = state.forceFresh;
        }

        public override string ToString() {
            string str = "";

            for (int i = 0; i <= pattern.matches.GetUpperBound(0); i++) {
                str += "\n";
                for (int j = 0; j <= pattern.matches.GetUpperBound(1); j++)
                    str += PatternState.markToString(marks[i, j]) + " ";
            }

            return pattern.id + " d=" + distance + (fresh ? " fresh" : "") + (supressedFull ? " supressedFull" : "") + (supressedMissing ? " supressedMissing" : "") + (markedLastDrawSlot != null ? " " + markedLastDrawSlot : "") + str;
        }
    }
}
