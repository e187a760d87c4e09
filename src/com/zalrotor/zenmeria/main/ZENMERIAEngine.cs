/*
 * Controls spending. tryCommitStake checks through ZENMERIAMainStats that the player can cover the
 * stake's coins and then its powers, and only if both pass does it collect the stake and refresh
 * the HUD stats; payouts are collected with no check. A shared flag sends the first shortfall to
 * the game engine and opens the insufficient-stats screen on a repeated one.
 */
using UnityEngine;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.main
{
  public class ZENMERIAEngine {
    public static readonly ZENMERIAEngine ME = new ZENMERIAEngine();

    public const string COINS_STATS = "coins";
    public const string POWERS_STATS = "powers";
    
    /// <summary>
    /// Set when a shortfall is reported to the game engine, and cleared by any successful check.
    /// Coins and powers share it, so a coin shortfall followed by a power shortfall opens the popup
    /// on the second one.
    /// </summary>
    private bool dispatchInsufficientStats;

    public void notifyWelcome() {
      JackpotController.ME.initiate();
    }

    private ZENMERIAEngine() { }

    public void initiate() {
    }

    public void commitPayout(Payout payout)
    {
      payout.collect();
    }

    public bool tryCommitStake(Stake stake) {
      if (!tryStake(stake)) return false;
      stake.collect();
      ZENMERIAHudServices.ME.updateStats();
      return true;
    }

    public bool tryStake(Stake stake) {
      CollectableMoney cm = stake.money;

      // Coins are checked first, and when they fall short the powers are not checked at all.
      if (!tryCoins(cm.coins)) return false;
      if (!tryPowers(cm.powers)) return false;

      return true;
    }

    public bool tryCoins(int coins) {
      if (ZENMERIAMainStats.ME.tryCoins(coins)) {
        dispatchInsufficientStats = false;
        return true;
      }
      
      if (dispatchInsufficientStats) {
        Screens.INSUFFICIENT_STATS.trigger(new Carry(COINS_STATS));
      } else {
        dispatchInsufficientStats = true;
        GameEngine.MEE.NotifyGameInsufficientStats(COINS_STATS);
      }
      return false;
    }
    
    public bool tryPowers(int powers) {
      if (ZENMERIAMainStats.ME.tryPowers(powers)) {
        dispatchInsufficientStats = false;
        return true;
      }
      
      if (dispatchInsufficientStats) {
        Screens.INSUFFICIENT_STATS.trigger(new Carry(POWERS_STATS));
      } else {
        dispatchInsufficientStats = true;
        GameEngine.MEE.NotifyGameInsufficientStats(POWERS_STATS);
      }
      return false;
    }
  }  
}
