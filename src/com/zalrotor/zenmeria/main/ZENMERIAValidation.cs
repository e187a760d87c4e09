/*
 * Base for offline validation runs of a game. setup puts the profile into validation mode,
 * installs fresh player, stats and HUD singletons for the skull variant, and registers the given
 * power-up controller. It then produces flags from the given powers, sets elasticity to zero and
 * initiates the engine. The protected properties and helpers let subclasses read power-up
 * occurrence and payout totals over the registered types and print results.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.domain;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.skulls.stats;
using com.zalrotor.zenmeria.domain.skulls;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.main {
  public abstract class ZENMERIAValidation<E,C> where E : GameEngine where C : PowerUpServices {
    //*************************************************************************
    // SKULLS v VALIDATION
    //*************************************************************************
    protected List<Type> powerupTypes;
    protected E engine;
    protected C powerupController;

    protected int powerups {
      // Recomputed by AbstractPowerUp on every read, over the types captured in setup.
      get { return AbstractPowerUp.occurrences(powerupTypes); }
    }

    protected int powerupPayout {
      get { return AbstractPowerUp.payout(powerupTypes); }
    }
    
    /// <summary>
    /// Replaces the global singletons first, so the power-up init and engine.initiate below run
    /// against the fresh validation stats and not any earlier ones.
    /// </summary>
    protected void setup(ZENMERIAGamee game, C powerupController, int[] powers, E engine) {
      Profile.ME.validationMode = true;
      DomainContext.ME.validationGame = game;

      PlayerInfo.ME = new PlayerInfo();
      MainStats.MEE = ZENMERIAMainStats.ME = new SkullZENMERIAMainStats();
      ZENMERIAHudServices.ME = new ZENMERIASkullHudServices();
      this.powerupController = powerupController;
      PowerUpServices.MEE = (PowerUpServices)powerupController;
      PowerUpServices.MEE.init();
      powerupTypes = powerupController.types();
      FlagsController.ME.produce(powers);
      IFlagsController.ME.Execute(new IFlags());
      ZENMERIAControlInfo.ME.elasticity = 0;

      this.engine = engine;
      engine.initiate();
    }

    protected ZENMERIAControlInfo control {
      get { return ZENMERIAControlInfo.ME; }
    }
    
    protected string format(double a) {
      return String.Format("{0:N2}", a);
    }

    protected string net(double stake, double payout) {
      // Returns (stake + payout) / stake with two decimals; for example, a stake of 100 and a
      // payout of 50 give 150 / 100 = 1.5, shown as "1.50".
      return format((stake + payout) / stake);
    }

    protected void printPattern(PatternGroup g) {
      Utils.print(g.id +" "+ g.stats);
    }
    
    protected void printPowerup(Type type) {
      // When STATS has no entry for the type, nothing is printed after the name, because
      // concatenating null gives an empty string.
      Utils.print(type.Name + " " + (AbstractPowerUp.STATS.ContainsKey(type) ? AbstractPowerUp.STATS[type] : null));
    }
  }
}
