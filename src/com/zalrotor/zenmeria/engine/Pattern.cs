/*
 * Matches bingo-style patterns on a card of lines by columns. Each Pattern parses its match string
 * into required cells and belongs to a PatternGroup that supplies its payout. Patterns link to
 * parents and children, forming a graph that is walked from the engine's starting patterns. Each
 * pattern owns one PatternState, which tracks per-cell marks and how many required cells are still
 * undrawn; resetPatternStates creates these states before any evaluation. evaluatePatterns feeds
 * each drawn cell to every reachable state. When a state completes or comes within one cell, the
 * pattern suppresses its descendants, and possibly its group siblings, so they stop firing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.airong.ds;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using UnityEngine;

namespace com.zalrotor.zenmeria.engine
{

    public class Pattern
    {
        /// <summary>
        /// Includes this pattern itself, since the constructor adds every pattern to its group's
        /// list.
        /// </summary>
        private List<Pattern> siblings => group.patterns;

        public Pattern withLinkage(PatternLinkage linkage)
        {
            this.linkage = linkage;
            return this;
        }

        public void postCommit(int distance)
        {
            linkage?.hitPostCommit(this, distance);
        }

        /// <summary>
        /// Recurses without checking visited, so a pattern reachable through two parents is printed
        /// once per path.
        /// </summary>
        private static string statesToString(Pattern p)
        {
            return p.children.Aggregate(
                "\n" + p, (str, c) => str + statesToString(c));
        }
        public static string statesToString()
        {
            return GameEngine.MEE.startingPatterns.Aggregate("", (str, p) => str + statesToString(p));
        }

        /// <summary>
        /// Builds a fresh PatternState for each pattern reachable from here, once each. The
        /// PatternState constructor stores itself in p.state, so the new object is not kept here.
        /// </summary>
        private static void setPatternState(Pattern p)
        {
            p.visited = true;
            new PatternState(GameEngine.MEE, p);

            foreach (Pattern c in p.children)
                if (!c.visited)
                    setPatternState(c);
        }

        /// <summary>
        /// Clears the visited flags first, because every walk below relies on them to reach a
        /// shared child only once.
        /// </summary>
        public static void resetPatternStates()
        {
            unvisitAll();

            foreach (Pattern gp in GameEngine.MEE.startingPatterns)
                setPatternState(gp);
        }

        public static void unvisitAll()
        {
            foreach (Pattern p in GameEngine.MEE.allPatterns)
                p.visited = false;
        }

        public static List<PatternProduce> producePatterns()
        {
            unvisitAll();

            List<PatternProduce> l = new List<PatternProduce>();

            foreach (Pattern p in GameEngine.MEE.startingPatterns)
                producePattern(l, p);

            return l;
        }

        /// <summary>
        /// Collects one produce per reachable pattern, in the same depth-first order that
        /// evaluation uses.
        /// </summary>
        private static void producePattern(List<PatternProduce> produces, Pattern p)
        {
            p.visited = true;

            produces.Add(p.state.produce);

            foreach (Pattern c in p.children)
                if (!c.visited)
                    producePattern(produces, c);
        }

        /// <summary>
        /// Counters filled by PatternState.match (occurrences, missings) and by the suppress
        /// methods (suppresses).
        /// </summary>
        public class Stats
        {
            public int suppresses = 0;
            public int missings = 0;
            public int occurrences = 0;

            private readonly PatternGroup g;

            public Stats(PatternGroup g)
            {
                this.g = g;
            }

            public void merge(Stats stats)
            {
                suppresses += stats.suppresses;
                missings += stats.missings;
                occurrences += stats.occurrences;
            }

            /// <summary>
            /// Only unsuppressed occurrences pay: with a group payout of 10, 3 occurrences and 1
            /// suppression give 20.
            /// </summary>
            public override string ToString() =>
                "occs=" + occurrences + " miss=" + missings + " supr=" + suppresses + " payout=" +
                    (g.payout * (occurrences - suppresses));
        }

        public readonly List<Pattern> parents = new List<Pattern>();
        public readonly List<Pattern> children = new List<Pattern>();

        public readonly Stats stats;

        /// <summary>
        /// matches holds only the X cells, while geoMatches holds both the X and the O cells; both
        /// are filled row by row from matchString.
        /// </summary>
        public readonly bool[,] matches;
        public readonly bool[,] geoMatches;
        public readonly string id;
        public readonly PatternGroup group;
        public readonly string matchString;
        /// <summary>
        /// Number of X cells, which is also the number of matching draws needed to complete the
        /// pattern.
        /// </summary>
        public readonly int distance;

        public PatternState state;
        private PatternLinkage linkage;
        /// <summary>
        /// Per-walk flag; every static walk clears all flags through unvisitAll before it starts.
        /// </summary>
        bool visited = false;

        public Pattern(PatternGroup group, string id, string matchString, int lines = 5, int columns = 5)
        {
            this.group = group;
            group.patterns.Add(this);
            stats = new Stats(group);

            this.id = id;
            this.matchString = matchString;

            int line = 0;
            int column = 0;

            matches = new bool[lines, columns];
            geoMatches = new bool[lines, columns];

            foreach (char c in matchString) {
                bool match, matchG;

                switch (c) {
                    case 'X':
                        matchG = match = true;
                        distance++;
                        break;

                    case '_':
                        matchG = match = false;
                        break;

                    // O is part of the shape but is not required, so it does not add to distance.
                    case 'O':
                        matchG = true;
                        match = false;
                        break;

                    default:
                        throw new Exception(c + " not expected");
                }


                matches[line, column] = match;
                geoMatches[line, column] = matchG;

                if (++column == columns) {
                    line++;
                    column = 0;
                }
            }

            
        }

        /// <summary>
        /// Links both ways so that walks can go down through children, and returns this so calls
        /// can be chained.
        /// </summary>
        public Pattern addParent(Pattern pattern)
        {
            parents.Add(pattern);
            pattern.children.Add(this);

            return this;
        }

        public void printTree(string tabs = "")
        {
            string str = "";

            str += "\n" + tabs + id;

            Utils.print(new object[] { str });

            foreach (Pattern p in children)
                p.printTree(tabs + "   ");
        }

        /// <summary>
        /// Marks every descendant not yet full-suppressed and counts one suppression for each. The
        /// descent stops at a child that is already suppressed, leaving its subtree as it is.
        /// </summary>
        private void suppressFullChildren()
        {
            foreach (Pattern p in children)
                if (!p.state.suppressedFull)
                {
                    p.stats.suppresses++;

                    p.state.suppressedFull = true;
                    p.suppressFullChildren();
                }
        }

        /// <summary>
        /// Suppresses every other pattern in the group, for both full hits and near misses, and
        /// blanks each one's last-missing cell through resetMissings.
        /// </summary>
        private void suppressFullSiblings ()
        {
            foreach (Pattern p in siblings)
                if (p != this)
                {
                    // Marking siblings visited makes the running evaluatePatterns pass skip any of
                    // them it has not reached yet.
                    p.visited = true;
                    p.state.resetMissings();

                    if (!p.state.suppressedFull)
                    {
                        p.stats.suppresses++;

                        p.state.suppressedFull = true;
                        p.state.suppressedMissing = true;
                        p.suppressFullChildren();
                    }

                    if (!p.state.suppressedMissing)
                    {
                        p.state.suppressedMissing = true;
                    }
                }

            
        }

        /// <summary>
        /// Works like suppressFullChildren but only for the near-miss flag, and it does not touch
        /// stats.
        /// </summary>
        private void suppressMissingChildren()
        {
            foreach (Pattern p in children)
                if (!p.state.suppressedMissing)
                {
                    p.state.suppressedMissing = true;
                    p.suppressMissingChildren();
                }
        }

        /// <summary>
        /// Runs once per drawn cell t. Each reachable pattern's state.match is called at most once
        /// per pass, whether the pattern is suppressed or not, so marks and stats keep updating
        /// even for suppressed patterns.
        /// </summary>
        public static void evaluatePatterns(BingoTuple t)
        {
            unvisitAll();

            foreach (Pattern p in GameEngine.MEE.startingPatterns)
                evaluatePattern(t, p);
        }

        private static void evaluatePattern(BingoTuple t, Pattern p)
        {
            p.visited = true;

            // match returns true only when t was a cell still needed, and state.distance then
            // holds the count left after this draw.
            if (p.state.match(t))
            {
                switch (p.state.distance)
                {
                    // Complete: a pattern already full-suppressed by an ancestor or sibling does
                    // not fire.
                    case 0:
                        if (p.state.suppressedFull)
                            break;

                        p.linkage?.hitPreCommit(p, 0);

                        p.suppressFullChildren();
                        if (p.group.notifySiblings)
                            p.suppressFullSiblings();
                        break;
                    // One cell away: fires the near-miss pre-commit unless an ancestor or sibling
                    // has already set suppressedMissing.
                    case 1:
                        if (p.state.suppressedMissing)
                            break;

                        p.linkage?.hitPreCommit(p, 1);

                        p.suppressMissingChildren();
                        break;
                }
            }

            // Children are evaluated after their parent, so when a child is reached through this
            // parent, a suppression set by the parent in the same draw already applies to it.
            foreach (Pattern p2 in p.children)
                if (!p2.visited)
                    evaluatePattern(t, p2);
        }

        /// <summary>
        /// Expects 25-character strings. A cell becomes X if any of the given patterns has X there,
        /// so O cells turn into _. For example, X____... merged with _X___... starts XX___.
        /// </summary>
        public static string mergeMatchString(params Pattern[] ps)
        {
            string str = "";

        for(int i=0;i<25;i++)
            {
                bool has = false;

                foreach(Pattern p in ps)
                {
                    if (p.matchString[i] == 'X')
                    {
                        str += "X";
                        has = true;
                        break;
                    }
                }

                if(!has)
                    str += "_";
            }


            return str;
        }

        public override string ToString()
        {
            string str = "";

            for (int i = 0; i <= matches.GetUpperBound(0); i++)
            {
                str += "\n";

                for (int j = 0; j <= matches.GetUpperBound(1); j++)
                    str += matches[i, j] ? "X" : "_";
            }

            return "Pattern[id="+ id + str +"]";
        }



        public int payout
        {
            get { return group.payout; }
        }
    }

    public class PatternGroup
    {
        private readonly PayoutProvider payoutProvider;
        public readonly string id;
        public readonly int priority;
        /// <summary>
        /// When true, a full hit by one member suppresses every other member through
        /// suppressFullSiblings.
        /// </summary>
        public readonly bool notifySiblings;
        /// <summary>
        /// Built anew on each read by merging the counters of every member, so the result is a
        /// snapshot and changing it does not affect the patterns.
        /// </summary>
        public Pattern.Stats stats
        {
            get {
                Pattern.Stats stat = new Pattern.Stats(this);

                foreach (Pattern p in patterns)
                    stat.merge(p.stats);

                return stat;
            }
        }
        /// <summary>
        /// An int payout is wrapped in a StraightPayout, so the group's payout stays at that fixed
        /// value.
        /// </summary>
        public PatternGroup(string id, int priority, int payout, bool notifySiblings) : this(id, priority, new StraightPayout(payout), notifySiblings)
        {
        }



        public readonly List<Pattern> patterns = new List<Pattern>();

        public PatternGroup(string id, int priority, PayoutProvider payoutProvider, bool notifySiblings)
        {
            this.id = id;
            this.priority = priority;
            this.payoutProvider = payoutProvider;

            this.notifySiblings = notifySiblings;
        }

        public int payout
        {
            get { return payoutProvider.payout; }
        }
    }

    public class PatternState
    {
        /// <summary>
        /// Negative values are cells still needed, zero is a blank or unused cell, and positive
        /// values are drawn cells; match relies on this sign test. The later names are aliases of
        /// existing values, so they print the same strings.
        /// </summary>
        public enum Mark
        {
            MISSING_LAST = -2,
            MISSING = -1,
            BLANK = 0,
            MARKED = 1,
            MARKED_IN_DRAW = 2,
            PATTERN = 3,
            PATTERN_IN_DRAW = 4,
            // the cards name some of the marks in words of their own
            Hit = PATTERN,
            NEAR_MISS = PATTERN_IN_DRAW,
            Mark = PATTERN,
            FreshMark = PATTERN_IN_DRAW,
            JustMarked = PATTERN,
            MarkedByPowerUp = PATTERN_IN_DRAW,
            NOTHING = BLANK
        }

        static readonly string[] MARKS_TO_STRING = { "%", "_", ".", "X", "$", "#", "@" };

        /// <summary>
        /// Shifts the enum by 2, so MISSING_LAST (-2) reads index 0 and PATTERN_IN_DRAW (4) reads
        /// index 6, the last entry.
        /// </summary>
        internal static string markToString(Mark mark)
        {
            return MARKS_TO_STRING[(int)mark + 2];
        }


        public readonly Pattern pattern;
        public readonly Mark[,] marks;

        /// <summary>
        /// Required cells not drawn yet; it starts at pattern.distance and drops by one with each
        /// matching draw.
        /// </summary>
        public int distance;
        /// <summary>
        /// The cell marked in the previous draw, demoted to a plain mark at the start of the next
        /// match.
        /// </summary>
        public BingoTuple markedLastDrawSlot;
        public bool suppressedFull = false;
        public bool suppressedMissing = false;


        internal PatternProduce producee;
        public BingoTuple lastMissingSlot;
        internal bool forceFresh = false;

        /// <summary>
        /// Cached until the next match or resetMissings clears it, so repeated reads between draws
        /// return the same object.
        /// </summary>
        public PatternProduce produce
        {
            get
            {
                if (producee == null)
                    producee = new PatternProduce(this);

                return producee;
            }
        }

        public override string ToString()
        {
            string ret = "\n";

            for (int i = 0; i <= pattern.matches.GetUpperBound(0); i++)
            {
                for (int j = 0; j <= pattern.matches.GetUpperBound(1); j++)
                {
                    ret += markToString(this.marks[i, j]) + " ";
                }

                ret += "\n";
            }

            return "PatternState[" + pattern.id + " distance=" + distance + ret + "]";
        }

        /// <summary>
        /// A pattern with no X cells has distance 0 and is rejected here. marks is sized from the
        /// engine, and each cell reads pattern.matches at the same position, so the pattern must be
        /// at least that large. Cells that are not required stay BLANK, the enum default.
        /// </summary>
        public PatternState(GameEngine engine, Pattern pattern)
        {
            pattern.state = this;
            this.pattern = pattern;

            distance = pattern.distance;

            if (distance <= 0)
                throw new ZalrotorException();

            marks = new Mark[engine.lines, engine.columns];

            for (int line = 0; line < engine.lines; line++)
            {
                for (int column = 0; column < engine.columns; column++)
                {
                    if (pattern.matches[line, column])
                    {
                        // A single-cell pattern starts one away, so its only cell starts as
                        // MISSING_LAST and is recorded as lastMissingSlot.
                        marks[line, column] = distance == 1 ? Mark.MISSING_LAST : Mark.MISSING;

                        if (distance == 1)
                            lastMissingSlot = new BingoTuple(line, column);
                    }
                }
            }
        }

        /// <summary>
        /// If the state was one cell away, its last-missing cell becomes BLANK. Drawing that cell
        /// then no longer counts as a match, and the state cannot complete.
        /// </summary>
        public void resetMissings()
        {
            producee = null;

            if (lastMissingSlot != null)
            {
                marks[lastMissingSlot.first, lastMissingSlot.second] = Mark.BLANK;
                lastMissingSlot = null;
            }

            forceFresh = true;
        }

        /// <summary>
        /// Returns true only when t is a cell still needed. A repeated or unused cell returns false
        /// and changes nothing except demoting the previous draw's mark.
        /// </summary>
        public bool match(BingoTuple t)
        {
            producee = null;
            forceFresh = false;

            if (markedLastDrawSlot != null)
            {
                // The previous draw's highlight becomes a plain mark, or a pattern mark if that
                // draw completed the state.
                marks[markedLastDrawSlot.first, markedLastDrawSlot.second] = (distance == 0 ? Mark.PATTERN : Mark.MARKED);
                markedLastDrawSlot = null;
            }

            if (marks[t.first, t.second] < 0)
            {
                distance--;

                marks[t.first, t.second] = distance == 0 ? Mark.PATTERN_IN_DRAW : Mark.MARKED_IN_DRAW;
                markedLastDrawSlot = new BingoTuple(t.first, t.second);

                switch (distance)
                {
                    // Exactly one needed cell remains here. The backward scan finds it, marks it
                    // MISSING_LAST and returns early. For example, with three X cells the second
                    // matching draw lands here.
                    case 1:
                        pattern.stats.missings++;

                        for(int line = this.marks.GetUpperBound(0); line>= 0;line--)
                            for(int column= this.marks.GetUpperBound(1); column >= 0;column--)
                            {
                                if(marks[line, column]==Mark.MISSING)
                                {
                                    marks[line, column] = Mark.MISSING_LAST;
                                    lastMissingSlot = new BingoTuple(line, column);
                                    return true;
                                }
                            }
                        
                        break;
                    // Complete: the earlier MARKED cells become PATTERN, and the cell just drawn
                    // is already PATTERN_IN_DRAW.
                    case 0:
                        lastMissingSlot = null;
                        pattern.stats.occurrences++;

                        for (int line = this.marks.GetUpperBound(0); line >= 0; line--)
                            for (int column = this.marks.GetUpperBound(1); column >= 0; column--)
                            {
                                if (marks[line, column] == Mark.MARKED)
                                    marks[line, column] = Mark.PATTERN;
                            }
                        
                        break;
                }

                return true;
            }

            return false;
        }

    }
}
