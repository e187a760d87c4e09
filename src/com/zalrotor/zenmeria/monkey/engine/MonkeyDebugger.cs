/*
 * Debug-only singleton for reshaping the ball bucket of a card. ME asserts that debug holds, which
 * is true only when the profile is neither production nor homolog. processBalls returns the bucket
 * it was given. removeBall, forceBall and forcePattern reorder a bucket so that chosen card
 * numbers sit at chosen positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.engine.control;
using com.zalrotor.zenmeria.profiles;

// UCSS
namespace com.zalrotor.zenmeria.monkey.engine {
  public class MonkeyDebugger {
    public static bool debug {
      get {
        return !Profile.ME.production && !Profile.ME.homolog;
      }
    }

    public static MonkeyDebugger ME {
      get {
        // Reaching the instance under a production or homolog profile fails this assert.
        Utils.assert(debug);
        return MEE;
      }
    }

    MonkeyDebugger() {
    }

    public NumberBucket processBalls(MonkeyCard monkeyCard, NumberBucket numbers) {
      return numbers;
    }

    static NumberBucket removeBall(MonkeyCard MonkeyCard, NumberBucket list, int row, int col) {
      var bingoCard = MonkeyCard;
      var number = bingoCard.numbers[row, col];
      // Removes the cell's number from the bucket by value.
      list.numbers.Remove(number);
      return list;
    }

    NumberBucket forceBall(MonkeyCard MonkeyCard, NumberBucket list, int row, int col, int index = 0) {
      var bingoCard = MonkeyCard;
      var number = bingoCard.numbers[row, col];
      // Removing first keeps the number from appearing twice once it is inserted.
      list = removeBall(bingoCard, list, row, col);
      // An index of 0 moves the cell's number to the front of the bucket.
      list.numbers.Insert(index, number);
      return list;
    }

    NumberBucket forcePattern(MonkeyCard MonkeyCard, NumberBucket list, Pattern pattern) {
      var oldList = list;
      list = new NumberBucket(0, 0);
      var bingoCard = MonkeyCard;
      for (var line = 0; line < 5; line++) {
        for (var col = 0; col < 5; col++) {
          // Numbers of the pattern cells come first, in row-major order.
          if (pattern.matches[line, col])
            list.numbers.Add(bingoCard.numbers[line, col]);
        }
      }

      // After the pattern numbers, up to the first 50 old entries follow, skipping any number
      // already added, so a 5-cell pattern leads the new bucket.
      for (var i = 0 ; i < 50 && i < oldList.size() ; i++) {
        if (!list.numbers.Contains(oldList.numbers[i]))
          list.numbers.Add(oldList.numbers[i]);
      }
      return list;
    }

    static readonly MonkeyDebugger MEE = new MonkeyDebugger();
  }
}
