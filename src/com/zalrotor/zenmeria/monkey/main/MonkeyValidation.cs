/*
 * Offline simulation that plays ROUNDS rounds through the real engine and power-up controller. It
 * buys every extra offered and calls every available power-up, then prints totals for default
 * balls, extras, power-ups and all play, followed by pattern-group and power-up reports. setup
 * must run first to fix the stake at 20 and the control settings. The counters only accumulate,
 * and they are printed once at the end.
 */
using com.zalrotor.airong.ads;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.net.social;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.domain;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.engine.powerups;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.views;

namespace com.zalrotor.zenmeria.monkey.main {
  public class MonkeyValidation : ZENMERIAValidation<MonkeyGameEngine, MonkeyPowerUpController> {
    public const bool RUN = false;
    private const int ROUNDS = 1000;
    private const bool BUY_EXTRAS = true;
    private const bool BUY_POWER_UPS = true;
    private const bool PRINT_ALL = false;

    int rounds;
    int draws;
    int hits;
    /// <summary>
    /// This is a double, so positives / rounds gives a fraction, such as 0.3 for 300 positive
    /// rounds out of 1000.
    /// </summary>
    double positives;

    int defaultStake ;
    int defaultPayout;
    int extraEntries;

    int extras;
    int extraStake;
    int extraPayout;
    int extraJumps;
    int extraHits;

    void setup() {
      base.setup(MonkeyVBB.ME, MonkeyPowerUpController.ME, ZENMERIAFlagInventory.MONKEY_POWERS, MonkeyGameEngine.ME);
      engine.newRound.stake = 20;
      // monkeyFloat feeds the round creation in callNewRound, while monkeyExtraMultiple scales the
      // extra stake in evaluateExtra.
      control.monkeyFloat = 0.03f;
      control.monkeyExtraMultiple = 0.8f;
    }

    NewRound newRound {
      get {
        return engine.newRound;
      }
    }

    Round round {
      get {
        return engine.round;
      }
    }

    public void process() {
      setup();
      var clock = new Clock();
      for (var i = 0; i < ROUNDS; i++)
        processRound();
      print(clock);
    }

    /// <summary>
    /// Hides the base draw and commits matched draws, which engine.draw leaves uncommitted.
    /// </summary>
    new Draw draw() {
      draws++;
      var draw = engine.draw();
      if (draw.matched) {
        hits++;
        MonkeyGameEngine.ME.commitDraw(draw);
      }
      return draw;
    }

    void processRound() {
      if (!engine.callNewRound())
        throw new ZalrotorException();

      // Available power-ups are drained after each ball and before the next one is drawn.
      while (engine.canDraw) {
        draw();
        while (powerupController.canCallPowerUp)
          processPowerUp();
      }

      // EVALUATE RESULTS
      rounds++;
      // Only a positive payout counts, so a zero payout does not.
      positives += round.payout > 0 ? 1 : 0;
      defaultStake += newRound.stake;
      defaultPayout += round.payout;

      // Extras are bought only while the round is not over and the engine still offers one.
      if (!engine.over) {
        if (engine.canCallExtra) {
          extraEntries++;
          processExtra();
        }
      }

      // Called power-ups commit into the round after the extras are played.
      powerupController.calledPowerups.ForEach(powerup => powerup.commit(round));

      // FINISH
      engine.finishRound();
    }

    void processExtra() {
      extraStake += engine.newExtra.stake;
      // A zero stake means no priced offer, and the simulation throws on it.
      if (engine.newExtra.stake == 0)
        throw new ZalrotorException(engine.newExtra);
      var retry = false;
      do {
        extras++;
        if (!engine.callExtra())
          throw new ZalrotorException();
        var drawn = draw();
        if (!drawn.matched)
          extraJumps++;
        else
          extraHits++;
        extraPayout += drawn.incrementalPayout;
        while (powerupController.canCallPowerUp)
          processPowerUp();
        // Keeps buying while extras miss and remain allowed; after a hit, the recursive call below
        // continues if evaluateExtra offered again.
        retry = !drawn.matched && engine.canCallExtra;
      } while (retry);
      if (engine.canCallExtra) {
        processExtra();
      }
    }

    void processPowerUp() {
      var powerup = powerupController.powerup;
      object[] args = null;
      if (powerup is SnowballPowerUp)
        args = new object[]{RandomUtils.getRandom(((SnowballPowerUp)powerup).getAvailableTargets())};
      if (!powerupController.callPowerUp(args))
        throw new ZalrotorException();
      // The recursion drains chained power-ups, and the caller's while loop checks again
      // afterwards.
      if (powerupController.canCallPowerUp)
        processPowerUp();
    }

    void print(Clock clock) {
      var stakes = defaultStake + extraStake;
      var payouts = defaultPayout + extraPayout;
      var text = "clock:" + clock.millis() + "\n";
      text += "DEFAULT " +
              "rounds:" + rounds + " " +
              "draws:" + draws + " " +
              "hits:" + hits + " " +
              "stake:" + -defaultStake + " " +
              "payout:" + defaultPayout + " " +
              "positives:" + format(positives / rounds) + " " +
              "net:" + net(defaultStake, defaultPayout) +
              "\n";
      text += "EXTRAS " +
              "entries:" + extraEntries + " " +
              "extras:" + extras + " " +
              "stake:" + -extraStake + " " +
              "payout:" + extraPayout + " " +
              "net:" + net(extraStake, extraPayout) + " " +
              "jumps:" + extraJumps + " " +
              "hits:" + extraHits +
              "\n";
      text += "POWERUPS " +
              "powerups:" + powerups + " " +
              "(" + format((double) powerups / rounds) + ") " +
              "payout:" + powerupPayout + " " +
              "(" + format((double) powerupPayout / rounds) + ") " +
              "payoutPerPower:" + format((double) powerupPayout / powerups) +
              "\n";
      text += "ALL " +
              "stake:" + -stakes + " " +
              "payout:" + payouts + " " +
              "net:" + net(stakes, payouts);
      Utils.print(text);
      // The per-pattern-group and per-power-up reports follow the totals.
      foreach (var group in MonkeyPatternGroups.ALL)
        printPattern(group);
      powerupTypes.ForEach(printPowerup);
    }
  }
}
