/*
 * Singleton controller that binds the Monkey engine and view to the generic power-up controller
 * and registers six power-up types. engine and view resolve to the Monkey singletons each time
 * they are read.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.powerups;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.zenmeria.monkey.engine.powerups;

// UCSS //
namespace com.zalrotor.zenmeria.monkey.engine {
  public class MonkeyPowerUpController : PowerUpController<MonkeyGameEngine, MonkeyView, MonkeyDraw, MonkeyPowerUp> {
    /// <summary>
    /// Type handles let callers name a power-up kind without an instance.
    /// </summary>
    public static readonly Type COIN = typeof(CoinPowerUp);
    public static readonly Type ENERGY = typeof(EnergyPowerUp);
    public static readonly Type DARUMA = typeof(DarumaPowerUp);
    public static readonly Type DICE = typeof(DicePowerUp);
    public static readonly Type SNOWBALL = typeof(SnowballPowerUp);
    public static readonly Type KATANA = typeof(KatanaPowerUp);

    protected override MonkeyGameEngine engine {
      get { return MonkeyGameEngine.ME; }
    }

    protected override MonkeyView view {
      get { return MonkeyView.ME; }
    }

    public static readonly MonkeyPowerUpController ME = new MonkeyPowerUpController();

    /// <summary>
    /// The private constructor makes ME the only instance, and the six types reach the base class
    /// in this list order.
    /// </summary>
    private MonkeyPowerUpController() : base(new List<Type> { COIN, ENERGY, DARUMA, DICE, SNOWBALL, KATANA }) { }
  }
}
