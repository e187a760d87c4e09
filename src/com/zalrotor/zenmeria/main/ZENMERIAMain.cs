/*
 * Root Unity component that starts the client. Startup waits on two separate events:
 * notifyWelcome, and AssetsLoaded, which runs after the hardware id is acquired and the common
 * bundles load. tryInitiate runs after each event and only goes on once both have happened; it
 * sets up payments, creates the HUD and loads the lobby. The other notify methods pass bonus
 * updates to a delegate, collect bonus money and release the pending load when a game welcome
 * arrives.
 */
using System;
using UnityEngine;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.ui.utils;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.products;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.components.ui.splash;
using com.zalrotor.zenmeria.components.hud;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.domain.logs.analytics;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.controllers.login;
using com.zalrotor.zenmeria.controllers.popup;
using com.zalrotor.zenmeria.components.popup.store;
using com.zalrotor.zenmeria.domain.events;
using com.zalrotor.zenmeria.domain.bonus;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.deeplink;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.wallet;
using com.zalrotor.zenmeria.domain.products;
using com.zalrotor.zenmeria.skulls.domain;
using com.zalrotor.zenmeria.skulls.stats;
using com.zalrotor.zenmeria.skulls.domain.games;
using com.zalrotor.zenmeria.skulls.domain.bonus;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.main
{
  public class ZENMERIAMain : ZalrotorComponent {
    public static ZENMERIAMain ME;

    /// <summary>
    /// Optional listener called by notifyBonus; when it is null the call is skipped.
    /// </summary>
    public UpdateTimeBonus updateTimeBonus;
    public CheckExistNewLabel checkExistNewLabel;

    public delegate void CheckExistNewLabel();    
    public delegate void UpdateTimeBonus(Bonus bonus);

    public bool commonAssetsLoaded;
    
    protected bool initiateWelcome;
    /// <summary>
    /// Stops notifyWelcome from running startup again once tryInitiate has finished; a later
    /// welcome only sets initiateWelcome.
    /// </summary>
    private bool firstInitiateComplete;

    public virtual void Awake() {
      // Registers this component as ME through Singleton.enforce, and DontDestroyOnLoad keeps it
      // alive across scene changes so the notify callbacks still have a target.
      ME = Singleton.enforce(ME, this);
      DontDestroyOnLoad(gameObject);
    }

    /* ************************************************************************
    * ENTRY POINT
    * ************************************************************************* */
    public virtual void notifyWelcome() {
      Utils.log("Pre Welcome is here!");
      initiateWelcome = true;
      // If the assets are not loaded yet, tryInitiate returns early and AssetsLoaded calls it
      // again later.
      if (!firstInitiateComplete) tryInitiate();
    }

    /* ***********************************************************************
    * Load assets that are common to all screens.
    * ************************************************************************ */
    public void LoadCommonAssets() {
      // The delegate runs only once the HARDWARE_ID semaphore is acquired, which
      // ZENMERIAPlatformCom releases after storing the hardware ids. It then shows the game loader
      // screen, binds the common asset controller to it and requests the four bundles, with
      // AssetsLoaded as the completion callback.
      ZENMERIAContext.ME.HARDWARE_ID.acquire(new Semaphore.Execution(
      delegate {
        NetworkHealthController.ME.retrieve();
        NavigatorServices.MEE.triggerLoad(Screens.GAME_LOADER);
        CommonAssetController.ME.Initiate(Screens.GAME_LOADER.Controller);
        /* ****************************************************************
         * Load atlases menu sprites
         * ************************************************************** */
        CommonAssetController.ME.LoadAssets(new string[] {
          "commonspriteassets",
          "commongenericassets",
          "commonsoundassets",
          "commonfontassets",
        }, new Action(AssetsLoaded));
      }
      ));
    }

    public void AssetsLoaded() {
      // Registers the sprite sheet names from the loaded bundles before the screens are linked and
      // before tryInitiate builds the HUD.
      CommonAssetController.ME.SetSpriteSheet(new string[] {
        "hudA",
        "hudB",
        "hudC",
        "hudD",
        "storeA",
        "storeB",
        "storeC",
        "storeD",
        "dailyA",
        "dailyB",
        "dailyC",
        "powersA",
        "powersB",
        "powersC",
        "commonsA",
        "commonsB",
        "commonsC",
        "commonsU",
        "loadsiriA",
        "loadsiriB",
        "loadsiriC",
        "loadmonkeyA",
        "loadmonkeyB",
        "loadbatA",
        "loadbatB",
      });

      // Each link pairs a screen with its controller type and the common asset controller.
      // INSUFFICIENT_STATS, which ZENMERIAEngine triggers on a repeated shortfall, is among them.
      Screens.LOGIN.link(typeof(LoginScreenController), CommonAssetController.ME);
      Screens.VERSION_INFO.link(typeof(VersionInfoPopupController), CommonAssetController.ME);
      Screens.STORE_SCREEN.link(typeof(StoreScreenController), CommonAssetController.ME);
      Screens.ERROR.link(typeof(ErrorPopupController), CommonAssetController.ME);
      Screens.BLOCKED.link(typeof(BlockedPopupController), CommonAssetController.ME);
      Screens.REVERSE.link(typeof(ReversePopupController), CommonAssetController.ME);
      Screens.INSUFFICIENT_STATS.link(typeof(InsufficientStatsPopupController), CommonAssetController.ME);
      Screens.NETWORK_FAIL.link(typeof(NetworkFailPopupController), CommonAssetController.ME);
      Screens.FAN_PAGE_LIKE.link(typeof(FanPageLikePopupController), CommonAssetController.ME);
      Screens.INBOX.link(typeof(InboxPopupController), CommonAssetController.ME);
      Screens.LOGOUT_FACEBOOK.link(typeof(LogOutFacebookPopupController), CommonAssetController.ME);
      Screens.TIMEOUT_LOGIN.link(typeof(TimeoutLoginPopupController), CommonAssetController.ME);
      Screens.CONFIRM_QUIT.link(typeof(ConfirmQuitPopupController), CommonAssetController.ME);
      Screens.PAYMENT_WAIT.link(typeof(PaymentWaitController), CommonAssetController.ME);
      Screens.PAYMENT_ERROR.link(typeof(PaymentErrorController), CommonAssetController.ME);
      Screens.CHANGE_LANGUAGE.link(typeof(ChangeLanguagePopupController), CommonAssetController.ME);

      ZENMERIAContext.ME.COMMONASSETS_LOADED_SEMAPHORE.release();
      commonAssetsLoaded = true;
      tryInitiate();
    }

    protected virtual void tryInitiate() {
      // Goes on only when both the welcome and the common assets have arrived, so whichever event
      // comes second does the startup. Example: the assets load first, so tryInitiate returns
      // here, and the later notifyWelcome calls it again and gets through.
      if (!initiateWelcome || !commonAssetsLoaded) return;

      PaymentsController.ME.initiate(ZENMERIAProductServices.ME);
      
      // The HUD prefab comes from the common bundles, so this step depends on AssetsLoaded having
      // run, which the guard above ensures.
      GameObject hudPrefab = CommonAssetController.ME.GetAsset<GameObject>("Hud");
      GameObject inst = Instantiate(hudPrefab);
      inst.AddComponent<Hud>();
      Hud.ME.Initiate();
      
      NavigatorServices.MEE.load(Screens.LOBBY);
      // Once this is set, later notifyWelcome calls no longer run tryInitiate.
      firstInitiateComplete = true;
    }
    
    public void CallTrigger() {
    }
    
    /* *************************************************************************
    * Called whenever new bonus amount should be reflected to the user.
    * *************************************************************************/
    public virtual void notifyBonus(Bonus bonus) {      
      if (updateTimeBonus != null) {
        updateTimeBonus(bonus);
      }
    }
    
    //***************************************************************************
    // Bonus collected, which must be finished with "BonusRequest".
    //***************************************************************************
    public virtual void notifyBonusCollected(BonusCollected bonusCollected) {
      // Applies each collected amount locally, then calls BonusController to finish the collection
      // as the header above requires.
      foreach (CollectableMoney cm in bonusCollected.moneys) cm.collect();
      BonusController.ME.request();
    }
    
    public virtual void notifyGameWelcome(ZENMERIAGamee game) {
      // Releases the navigator's pending screen load when a game's welcome arrives.
      NavigatorServices.MEE.tryReleaseLoad();
    }
    
    private void OnApplicationPause(bool paused) {
      // Passes Unity's pause callback to Utils, as deactivation on pause and as activation on
      // resume.
      if (paused)
        Utils.notifyAppDeactivate();
      else
        Utils.notifyAppActivate();
    }
    
    public void testAnswer(string answer) {
      Utils.print("onReplyCalled " + answer);
    }
  }
}
