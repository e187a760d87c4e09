/*
 * Provides debug-only helpers that reorder a round's ball bucket around a card. ME may only be
 * reached when debug is true, meaning the profile is neither production nor homolog. processBalls
 * is the hook SiriGameEngine.createBalls calls, and it returns the bucket as given. The private
 * helpers can pull a card number out of the list, move it to a chosen position, or rebuild the
 * list so that every cell of a pattern comes first.
 */
using System;
using System.Collections.Generic;

using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.games;

using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;

using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.profiles;

namespace com.zalrotor.zenmeria.siri.engine
{

    public class SiriDebugger
    {
        private static readonly SiriDebugger MEE = new SiriDebugger();

        public static SiriDebugger ME
        {
            get
            {
                // Reading ME outside a debug profile trips the assertion.
                Utils.assert(debug);
                return MEE;
            }
        }

        private SiriDebugger()
        {
        }

        public static bool debug
        {
            get { return !Profile.ME.production && !Profile.ME.homolog; }
        }

        public NumberBucket processBalls(SiriCard card, NumberBucket numbers)
        {
            return numbers;
        }

        private static NumberBucket removeBall(SiriCard card, NumberBucket list, int row, int col)
        {
            // Card numbers are indexed [row, column].
            int number = card.numbers[row, col];
            list.numbers.Remove(number);
            return list;
        }

        // if index informed, insert the ball at the index position
        private NumberBucket forceBall(SiriCard card, NumberBucket list, int row, int col, int index = 0)
        {
            // The number is read before removal, so after the insert it appears exactly once, at
            // `index` (the front by default).
            int number = card.numbers[row, col];
            list = removeBall(card, list, row, col);
            list.numbers.Insert(index, number);
            return list;
        }

        private NumberBucket forcePattern(SiriCard card, NumberBucket list, Pattern pattern)
        {
            NumberBucket oldlist = list;
            // A NumberBucket with bounds 0 and 0 serves as the container; the pattern's cells are
            // added first, in row-major order.
            list = new NumberBucket(0, 0);
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                    if (pattern.matches[i, j])
                        list.numbers.Add(card.numbers[i, j]);
            }

            int count = 0;
            // The old order is then appended, skipping numbers already added and reading at most
            // 50 entries. With CROSS (9 cells) and a 50-ball list that contains them, the result
            // again has 50 numbers.
            while (count < 50 && count < oldlist.size())
            {
                if (!list.numbers.Contains(oldlist.numbers[count]))
                    list.numbers.Add(oldlist.numbers[count]);
                count++;
            }
            return list;
        }
    }
}
