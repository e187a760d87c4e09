/*
 * Gives each card column its own shuffled range of 15 numbers, so that column 0 holds 1-15 and
 * column 4 holds 61-75, and a cell takes the bucket entry at its row. getNumbers builds the ball
 * pool from the first 10 entries of each column bucket, 50 numbers in all. That pool includes
 * every number the card shows, because the card uses bucket entries 0 to 4.
 */
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.monkey.engine {
  public class MonkeyCardNumberProvider : NumberProvider {
    readonly NumberBucket[] buckets = new NumberBucket[5];

    public MonkeyCardNumberProvider() {
      for (var col = 0; col < 5; col++) {
        // For col 2 this gives the range 31 to 45.
        buckets[col] = new NumberBucket(1 + col*15, 15 + col*15);
        buckets[col].Shuffle();
      }
    }

    public int provide(int line, int column) {
      // The buckets are shuffled once in the constructor, so the same cell always maps to the same
      // number for this provider.
      return buckets[column][line];
    }

    public List<int> getNumbers() {
      var special = new List<int>();
      var extras = new List<int>();
      for (var col = 0; col < 5; col++) {
        var line = 0;
        for (; line < 10; line++)
          special.Add(buckets[col][line]);
        if (line < 15)
          extras.Add(buckets[col][line]);
      }
      for (var i = 0 ; i < 0 ; i++)
        special.Add(extras[RandomUtils.generateRandom(extras.Count)]);
      return special;
    }
  }
}
