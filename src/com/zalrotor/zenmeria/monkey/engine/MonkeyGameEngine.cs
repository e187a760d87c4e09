/*
 * Singleton that runs the Monkey bingo session. initiate resets state and deals a new card,
 * callNewRound charges the stake and opens a MonkeyRound, and draw and commitDraw take balls and
 * apply payouts, level progress and power-up hooks. Once the default draws run out, each committed
 * draw re-prices the optional extra ball through evaluateExtra. The round, offer and extra flags
 * it reads are inherited, and they are reset by callNewRound, initiate and reset. Shuffling or
 * rerunning the card requires that no round is open.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.zenmeria.engine.powerups;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine.control;
using com.zalrotor.zenmeria.monkey.engine.powerups;
using com.zalrotor.zenmeria.monkey.main;

// UCSS
namespace com.zalrotor.zenmeria.monkey.engine {
  public class MonkeyGameEngine : GameEngine {
    /// <summary>
    /// This equals the pool size from MonkeyCardNumberProvider.getNumbers, which takes 10 balls
    /// from each of 5 columns.
    /// </summary>
    public const int BALLS_IN_BUCKET = 50;
    public const int DEFAULT_BALLS = 22;
    public const int EXTRAS_BALLS = 10;
    public new const int LINES = 5;
    public new const int COLUMNS = 5;
    /// <summary>
    /// The card has 24 slots, because the centre hole holds no number.
    /// </summary>
    public const int SLOTS = LINES * COLUMNS - 1;
    public const int MAX_POWERUPS_PER_ROUND = 3;
    public const double EXPECTED_AVERAGE_PAYOUT_PER_POWERUP = 60;

    public readonly List<CoinPowerUp> coinPowers;
    public readonly Asserter<EnergyPowerUp> energyPower;
    public readonly Asserter<DarumaPowerUp> darumaPower;

    /// <summary>
    /// commitDraw overwrites this with every committed draw.
    /// </summary>
    public MonkeyDraw LastMonkeyDraw ;

    MonkeyGameEngine() {
      startingPatterns = new List<Pattern> {MonkeyPatterns.JACKPOT};
      allPatterns = MonkeyPatterns.ALL_PATTERNS;
      coinPowers = new List<CoinPowerUp>();
      energyPower = new Asserter<EnergyPowerUp>();
      darumaPower = new Asserter<DarumaPowerUp>();
    }

    public bool onExtra {
      get { return extraEnabled; }
    }

    public override int slots {
      get { return SLOTS; }
    }

    public override int defaultBalls {
      get { return DEFAULT_BALLS; }
    }

    public override int extraBalls {
      get { return EXTRAS_BALLS; }
    }

    public override int lines {
      get { return LINES; }
    }

    public override int columns {
      get { return COLUMNS; }
    }

    public override bool holed {
      get { return true; }
    }

    public override ZENMERIAGamee game {
      get { return MonkeyVBB.ME; }
    }

    public override bool hasRound {
      get { return round != null; }
    }

    public override List<Pattern> startingPatterns { get; }

    public override List<Pattern> allPatterns { get; }

    public bool hasCoinFreeExtra {
      get {
        Utils.print("HAS COIN FREE EXTRA " + coinPowers.Count);
        return coinPowers.Count > 0;
      }
    }

    public override void initiate() {
      base.initiate();
      round = null;
      newRound = new NewRound(new[] {20}, -1);
      newExtra = null;
      coinPowers.Clear();
      energyPower.reset();
      darumaPower.reset();
      // Both sides name the same field, which ends up false.
      extraDrawPending = extraDrawPending = false;

      MonkeyBallsController.ME.initiate();
      MonkeyPowerUpController.ME.initiate();
      card = new MonkeyCard();
      shuffleCard();
    }

    public override bool callNewRound() {
      // Precondition: the previous round has been finished or reset.
      Utils.assert(round == null);
      // A failed power commit only refreshes the HUD, while a failed stake commit returns false
      // and leaves no round open.
      if (!ZENMERIAEngine.ME.tryPowers(newRound.money.powers))
        ZENMERIAHudServices.ME.changePowerStats(false, true);
      if (!ZENMERIAEngine.ME.tryCommitStake(newRound))
        return false;
      extraEnabled = false;
      newExtra = null;
      extraDrawPending = false;
      round = ControlProcessor.ME.process(
        ZENMERIAControlInfo.ME.monkeyFloat, () =>
          new MonkeyRound(newRound));
      ZENMERIAHudServices.ME.addHolder(round);
      return true;
    }

    public void reset() {
      round = null;
      coinPowers.Clear();
      energyPower.reset();
      darumaPower.reset();
      ZENMERIAHudServices.ME.clearHolders();
      MonkeyPowerUpController.ME.reset();
      MonkeyView.ME?.paytable?.Clear();
    }

    public override void finishRound() {
      reset();
    }

    /// <summary>
    /// Order matters: the draw commits into the round before its payout is booked, and extras are
    /// evaluated only after the default draws are gone.
    /// </summary>
    public override void commitDraw(Draw d) {
      LastMonkeyDraw = (MonkeyDraw)d;
      d.commit(round);
      ZENMERIAEngine.ME.commitPayout(d);
      if (d.matched) {
        LevelController.ME.contribute();
        if (round.powerupEnabled)
          MonkeyPowerUpController.ME.notifyMatch(d.tuple);
        energyPower.@get?.matchIndex(d.tuple.index);
      }
      // Daruma sees every ball, whereas energy and the power-up controller see only matches.
      darumaPower.@get?.matchBall(d.number);
      if (!round.defaultDrawsAvailable)
        evaluateExtra((MonkeyDraw)d);
    }

    public override Draw draw() {
      Utils.assert(canDraw);
      MonkeyDraw monkeyDraw = (MonkeyDraw)round.draw();
      // Matched draws come back uncommitted, so the caller must pass them to commitDraw, as
      // MonkeyValidation.draw does.
      if (!monkeyDraw.matched)
        commitDraw(monkeyDraw);
      extraDrawPending = false;
      return monkeyDraw;
    }

    public void removeCoinAndCallExtra() {
      Utils.assert(round != null && canCallExtra);
      Utils.print("CALL EXTRA " + coinPowers.Count);
      // The first queued coin power pays for the extra: newExtra.stake is negative, so a stake of
      // -5 collects 5 coins before callExtra commits the stake.
      if (coinPowers.Count > 0) {
        var power = coinPowers[0];
        coinPowers.RemoveAt(0);
        new Coins(-newExtra.stake, power.action).collect();
        power.setExtraStake(-newExtra.stake);
      }
      callExtra();
    }

    public override bool callExtra() {
      Utils.assert(round != null && canCallExtra);
      if (!ZENMERIAEngine.ME.tryCommitStake(newExtra))
        return false;
      // The control step receives the round's draws, balls and card numbers before the pending
      // flag is set.
      ControlProcessor.ME.processExtra(round.draws, round.balls, card.numbers);
      extraDrawPending = true;
      return true;
    }

    public override NumberProvider createCardNumberProvider() {
      return new MonkeyCardNumberProvider();
    }

    public override NumberBucket createBalls() {
      // The card's pool is shuffled, and a debug profile may then reorder it.
      var balls = new NumberBucket(card.provider.getNumbers()).Shuffle();
      if (MonkeyDebugger.debug)
        balls = MonkeyDebugger.ME.processBalls((MonkeyCard)card, balls);
      return balls;
    }

    public override Draw createDraw(int index, Round round, int number, BingoTuple tuple,
      List<PatternProduce> produces = null) {
      return new MonkeyDraw(index, round, number, tuple, produces);
    }

    public override void shuffleCard() {
      card.shuffle();
      if (round != null)
        throw new ZalrotorException();
      MonkeyPowerUpController.ME.resetSpots();
    }

    public override void rerunCard() {
      if (round != null)
        throw new ZalrotorException();
      MonkeyPowerUpController.ME.resetSpots();
    }

    void evaluateExtra(MonkeyDraw monkeyDraw) {
      // Counts unmatched cells; for example, 24 slots minus 20 matches leaves 4.
      var emptySlots = SLOTS - card.matchCount;
      if (emptySlots < 0)
        throw new ZalrotorException("SLOTS=" + SLOTS + " card.matchCount=" + card.matchCount);
      // Extras close when all 10 extra balls are used or the card has no empty cell left.
      if (extraDraws == EXTRAS_BALLS || emptySlots == 0) {
        extraEnabled = false;
        newExtra = null;
      } else {
        // After a missed extra with extras already open, a new NewExtra is offered without pricing
        // it again.
        if (extraEnabled && !monkeyDraw.matched && extraDraws > 0) {
          newExtra = new NewExtra();
        } else {
          var addExtra = false;
          double probability = 0;
          foreach (var produce in monkeyDraw.produces) {
            // A distance of 0 enables an extra without adding value, while a distance of 1 with a
            // missing cell adds that pattern's payout to the price base.
            switch (produce.distance) {
              case 0:
                addExtra = true;
                continue;
              case 1:
                if (produce.missing) {
                  addExtra = true;
                  probability += produce.pattern.payout;
                }
                continue;
            }
          }

          if (MonkeyPowerUpController.ME.availableBlows < 0)
            throw new ZalrotorException();
          // Each available blow adds 60 to the price base.
          probability += EXPECTED_AVERAGE_PAYOUT_PER_POWERUP * MonkeyPowerUpController.ME.availableBlows;

          // The |= keeps extras open once opened, and a queued coin power alone is enough to open
          // them.
          extraEnabled |= addExtra || coinPowers.Count > 0;
          if (extraEnabled) {
            if (!monkeyDraw.matched && extraDraws > 0)
              throw new ZalrotorException();
            newExtra = new NewExtra {
              stake = -(1 + (int) (ZENMERIAControlInfo.ME.monkeyExtraMultiple*probability*ballChance(emptySlots)))
            };
          }
        }
      }
    }

    /// <summary>
    /// Returns 1/emptySlots times the chance that the remaining extras hit any empty cell. With 4
    /// empty cells, 30 balls left and 2 extras, cancel is 26/30*25/29, about 0.747, so the result
    /// is 0.25*0.253, about 0.063.
    /// </summary>
    float ballChance(float emptySlots) {
      float prob = 1 / emptySlots;
      var availableExtras = extraDrawsAvailable;
      var remainingBalls = round.remainingBalls;
      float cancel = 1;
      for (var extra = 0; extra < availableExtras && cancel > 0 && remainingBalls > 0; extra++) {
        // Because emptySlots is a float, this division is not integer division.
        cancel *= (remainingBalls - emptySlots) / remainingBalls;
        remainingBalls--;
      }
      if (cancel < 0 || cancel > 1)
        throw new ZalrotorException("allOutProb=" + cancel + " availableExtras=" + availableExtras
                                   + " remainingBalls=" + remainingBalls + " emptySlots=" + emptySlots
                                   + " prob=" + prob);
      return prob * (1 - cancel);
    }

    public Draw drawPowerUpBall(int ball) {
      var draw = round.draw(ball);
      // Unlike draw, this always commits the ball, matched or not.
      commitDraw(draw);
      return draw;
    }

    public override void NotifyXp(int xp) {
      MonkeyView.ME.UpdateXp(xp);
    }

    public override void closeSkinScreen() {
      MonkeyView.ME.closeSkinScreen();
    }

    public override void NotifyLevelUpSession(LevelUpSession session) {
      MonkeyView.ME.LaunchWheelBonus(session);
    }

    public override void NotifyGameInsufficientStats(string currentStats) {
      Utils.log(">>>>>> NotifyGameInsufficientStats <<<<<<<<");
      MonkeyView.ME.MascotInsufficientStats(currentStats);
    }

    public override void NotifyEnergyChange() {
      MonkeyView.ME.OnEnergyChange();
    }

    public static readonly MonkeyGameEngine ME = new MonkeyGameEngine();
  }
}
