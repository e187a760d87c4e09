/*
 * Represents a 5x5 bingo card whose centre cell (row 2, column 2) is a hole that never holds a
 * number. shuffle fills the other 24 cells from a fresh number provider and records a lookup from
 * each number to its cell. The three available* queries scan from the bottom-right cell back to
 * the top-left, skipping the hole and any matched cell, so their lists come out in that reverse
 * order.
 */
using System.Collections.Generic;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.monkey.engine {
  public class MonkeyCard : ZENMERIACard<MonkeyGameEngine> {
    public override string ToString() {
      var text = "\n";
      for (var line = 0; line < 5; line++) {
        for (var column = 0; column < 5; column++) {
          // The hole has no number, so it prints as a placeholder and never shows a match mark.
          if (line == 2 && column == 2)
            text += "_ ";
          else
            text += numbers[line, column] + (matches[line, column] ? "X" : " ") + " ";
        }

        text += "\n";
      }

      return "MonkeyCard[" + text + "]";
    }

    /// <summary>
    /// A column of -1 means every column, so availableNumbersList(3) returns only the unmatched
    /// numbers of column 3.
    /// </summary>
    public override List<int> availableNumbersList(int column = -1) {
      var list = new List<int>();
      for (var row = numbers.GetUpperBound(0); row >= 0; row--)
        for (var col = numbers.GetUpperBound(1); col >= 0; col--) {
          if ((row != 2 || col != 2) && !matches[row, col] && (column == -1 || column == col))
            list.Add(numbers[row, col]);
        }

      return list;
    }

    public override List<int> availableColumns() {
      var list = new List<int>();
      for (var row = numbers.GetUpperBound(0); row >= 0; row--)
        for (var col = numbers.GetUpperBound(1); col >= 0; col--) {
          // The Contains check keeps each column once, ordered by where the reverse scan first
          // meets an unmatched cell in it.
          if ((row != 2 || col != 2) && !matches[row, col] && !list.Contains(col))
            list.Add(col);
        }

      return list;
    }

    public override List<int> availableIndexes() {
      var list = new List<int>();
      for (var row = numbers.GetUpperBound(0); row >= 0; row--)
        for (var col = numbers.GetUpperBound(1); col >= 0; col--) {
          if ((row != 2 || col != 2) && !matches[row, col])
            list.Add(row * 5 + col);
        }

      return list;
    }

    public override void shuffle() {
      provider = (MonkeyCardNumberProvider) engine.createCardNumberProvider();
      // With 76 slots, numbers 1 to 75 index the array directly, while slot 0 and the hole's
      // number stay null.
      map = new BingoTuple[76];
      for (var row = 0; row < 5; row++) {
        for (var col = 0; col < 5; col++) {
          if (row == 2 && col == 2) continue;
          int number;
          numbers[row, col] = number = provider.provide(row, col);
          map[number] = new BingoTuple(row, col);
        }
      }
    }
  }
}
