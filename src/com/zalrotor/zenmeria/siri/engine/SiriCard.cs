/*
 * Builds the numbers for a 5x5 Siri card and the ball list drawn against it. Each of the five
 * columns owns its own shuffled bucket of 15 consecutive values. Card cells are read from the
 * front of their column's bucket, and getNumbers takes the first ten entries of every bucket. The
 * ball list therefore holds 50 numbers and contains all 25 card numbers.
 */
using System;
using System.Collections.Generic;

using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.games;

using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;

using com.zalrotor.zenmeria.stats.reward;

namespace com.zalrotor.zenmeria.siri.engine {

	public class SiriCard : ZENMERIACard<SiriGameEngine> {

	}
    
	
	public class SiriCardNumberProvider : NumberProvider {
		private readonly NumberBucket[] buckets = new NumberBucket[5];
		
		public SiriCardNumberProvider() {
			for(int i = 0; i < 5; i++) {
				// Column i is built from bounds 1 + 15i and 15 + 15i, so column 2 gets 31 and 45.
				buckets[i] = new NumberBucket(1 + i * 15, 15 + i * 15);
				buckets[i].Shuffle();
			}
		}
        
		public int provide(int line, int column) {
			// The cell at (line, column) is entry `line` of that column's shuffled bucket.
			return buckets[column][line];
		}

        public List<int> getNumbers() {
            List<int> ret = new List<int>();
            List<int> ballsRemaining = new List<int>();
            for (int i = 0; i < 5; i++) {
                int j;
                // The first ten entries of each bucket hold the card's five numbers for that
                // column, so 5 x 10 gives the 50 balls.
                for (j = 0; j < 10; j++)
                    ret.Add(buckets[i][j]);
                if (j < 15)
                    ballsRemaining.Add(buckets[i][j]);
            }
            for (int i = 0; i < 0; i++)
                ret.Add(ballsRemaining[RandomUtils.generateRandom(ballsRemaining.Count)]);

            return ret;
        }
	}

}
