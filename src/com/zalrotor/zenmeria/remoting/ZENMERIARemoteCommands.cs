/*
 * Maps incoming server message types to the handlers that process them; until Init runs, none of
 * these types are registered here. Init chains the registrations on RemoteCommands.ME, and the
 * protected constructor together with the virtual Init lets a subclass add or change mappings.
 */
using com.zalrotor.domain.remoting;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.bonus;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.domain.products.facebook;
using com.zalrotor.domain.domain.products.mobile;
using com.zalrotor.zenmeria.domain.products;

namespace com.zalrotor.zenmeria.remoting
{
  public class ZENMERIARemoteCommands {
    /* *************************************************************************
     * Register the remote commands there, so the incoming messages same from the
     * server will be casted as specific domain classes and the action triggered
     * priorly.
     * ************************************************************************ */
    public static ZENMERIARemoteCommands ME = new ZENMERIARemoteCommands();
    
    protected ZENMERIARemoteCommands() { }
    
    public virtual void Init() {  
      // BonusController handles both Bonus and BonusCollected, and the product services handle
      // both Facebook and mobile product lists. EnginePing gets a new command object, while the
      // other types reuse controller singletons.
      RemoteCommands.ME
       .RegisterCommand(typeof(ZENMERIAControlInfo), SeedController.ME)
       .RegisterCommand(typeof(Bonus), BonusController.ME)
       .RegisterCommand(typeof(BonusCollected), BonusController.ME)
       .RegisterCommand(typeof(GameWelcome), GameController.ME)
       .RegisterCommand(typeof(Jackpots), JackpotController.ME)
       .RegisterCommand(typeof(LevelUpSession), LevelController.ME)
       .RegisterCommand(typeof(EnginePing), new EnginePing.Command())
       .RegisterCommand(typeof(FBProducts), ZENMERIAProductServices.ME)
       .RegisterCommand(typeof(MobProducts), ZENMERIAProductServices.ME);
    }
  }
}
