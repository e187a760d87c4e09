/*
 * Holds a bingo card's number grid and its matched cells, sized from the current GameEngine.MEE.
 * shuffle fills the grid from the engine's number provider and builds map from number to slot.
 * reset clears the matches and the shared Pattern state. match then marks the slot of a drawn
 * number, updates the patterns and asks the engine for a Draw. The available* queries report what
 * is still unmatched. Both shuffle and reset must run before match, because map and matches start
 * null.
 */
using com.zalrotor.airong.collections;
using System.Collections.Generic;

namespace com.zalrotor.zenmeria.engine {
    public abstract class Card {
        public int[,] numbers { get; protected set; }
        public NumberProvider provider { get; protected set; }

        public bool[,] matches;
        public int matchCount;
        protected BingoTuple[] map;

        public abstract int availableNumbers { get; }

        public abstract List<int> availableNumbersList(int column=-1 );
        public abstract List<int> availableColumns();
        public abstract List<int> availableIndexes();

        public abstract void shuffle();
        public abstract void reset();

        public abstract Draw match(Round round, int number);

        public abstract int numberAt(int index);
        public abstract int numberAt(BingoTuple slot);

    }

    public abstract class ZENMERIACard<E> : Card where E: GameEngine {
        /// <summary>
        /// Casts the global engine and throws if the current engine is not an E; the constructor
        /// reads it, so the engine must be initiated first.
        /// </summary>
        protected static E engine => (E) GameEngine.MEE;

        public override string ToString() {
            string str = "\n";
            for (int i = 0; i < engine.lines; i++) {
                for (int j = 0; j < engine.columns; j++) {
                    str += numbers[i, j] + (matches[i, j] ? "X" : " ") + " ";
                }
                str += "\n";
            }

            return "Card[" + str + "]";
        }

        protected ZENMERIACard() {
            numbers = new int[engine.lines, engine.columns];
        }

        /// <summary>
        /// Uses row-major indexes of width 5, the same as BingoTuple.
        /// </summary>
        public override int numberAt(int index) => numbers[index / 5, index % 5];
        public override int numberAt(BingoTuple slot) => numbers[slot.first, slot.second];

        public override int availableNumbers => engine.slots - matchCount;

        /// <summary>
        /// Scans from the last cell back to the first, so results come in reverse row-major order;
        /// a column of -1 keeps every column.
        /// </summary>
        public override List<int> availableNumbersList(int column = -1) {
            List<int> list = new List<int>();

            for (int i = numbers.GetUpperBound(0); i >= 0; --i)
                for (int j = numbers.GetUpperBound(1); j >= 0; --j)
                    if (!matches[i, j] && (column == -1 || column == j))
                        list.Add(numbers[i, j]);

            return list;
        }

        /// <summary>
        /// Each column is added once, the first time the backward scan meets one of its unmatched
        /// cells. On 5 columns with the last line fully unmatched, the result is 4, 3, 2, 1, 0.
        /// </summary>
        public override List<int> availableColumns() {
            List<int> list = new List<int>();

            for (int i = numbers.GetUpperBound(0); i >= 0; --i) {
                for (int j = numbers.GetUpperBound(1); j >= 0; --j) {
                    if (list.Contains(j))
                        continue;

                    if (!matches[i, j])
                        list.Add(j);
                }
            }

            return list;
        }

        public override List<int> availableIndexes() {
            List<int> list = new List<int>();

            for (int i = numbers.GetUpperBound(0); i >= 0; --i)
                for (int j = numbers.GetUpperBound(1); j >= 0; --j)
                    if (!matches[i, j])
                        list.Add(i * 5 + j);

            return list;
        }
        public override void shuffle() {
            provider = engine.createCardNumberProvider();

            // map is indexed directly by the card number, so every number the provider returns
            // must be below 76. If a number is provided twice, only its last slot is kept.
            map = new BingoTuple[76];

            for (int line = 0; line < engine.lines; line++) {
                for (int column = 0; column < engine.columns; column++) {
                    int number;
                    int counter;
                    numbers[line, column] = counter = number = provider.provide(line, column);
                    map[counter] = new BingoTuple(line, column);
                }
            }
        }

        public override void reset() {
            matches = new bool[engine.lines, engine.columns];
            matchCount = 0;

            // Pattern state is shared, so clearing it here keeps pattern tracking in step with the
            // emptied card.
            Pattern.resetPatternStates();
        }

        public override Draw match(Round round, int number) {
            BingoTuple matchedTuple = map[number];

            // A number that is not on the card leaves matchedTuple null. A repeated number skips
            // both the count and the pattern update.
            if (matchedTuple != null) {
                if (!matches[matchedTuple.first, matchedTuple.second]) {
                    matchCount++;

                    matches[matchedTuple.first, matchedTuple.second] = true;

                    Pattern.evaluatePatterns(matchedTuple);
                }
            }

            // A Draw is built for hits and misses alike. When reached through
            // ZENMERIARound.draw(), round.draws already includes this ball, so the first draw gets
            // index 1.
            return engine.createDraw(round.draws, round, number, matchedTuple, Pattern.producePatterns());
        }
    }
}
