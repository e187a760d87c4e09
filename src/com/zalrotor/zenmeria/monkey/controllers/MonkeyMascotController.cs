/*
 * Drives this game's mascot: it builds the mascot's alert bubble, shows alerts and decides what a
 * click on the mascot does. Initiate must run first, because it stores the mascot and the alert
 * that the other methods use. ShowAlert picks an animation and a click action for each alert type,
 * and SetMascotEvent installs that action wrapped in HideAndAction. The skin and bonus events
 * switch screens and record which one is open in two flags.
 */
using com.zalrotor.domain.gameplay.win;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using UnityEngine;
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.monkey.components.mascot;
using UnityEngine.Events;
using com.zalrotor.zenmeria.domain.settings;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.monkey.components.balls;

namespace com.zalrotor.zenmeria.monkey.controllers
{

  public class MonkeyMascotController : MascotController<
    MonkeyMascotController,
    MonkeyMascot,
    MonkeyMascotAlert,
    MonkeyView,
    MonkeyAssetController
  >
  {

    const bool LOG = false;
    private bool inSkinScreen = false;
    private bool inBonusScreen = false;
    private Quaternion originalMascotRotation;

    protected override MonkeyAssetController assetController
    {
      get
      {
        return MonkeyAssetController.ME;
      }
    }

    /// <summary>
    /// Creates the alert from the MonkeyAlert asset and attaches it to the mascot at a fixed offset
    /// and 1.4 times scale. It registers SkinEvent and the random poke sound as the mascot's
    /// default actions and starts with no current alert type.
    /// </summary>
    public void Initiate(MonkeyMascot mascot)
    {
      //Criando materiais para o alerta da mascote
      GameObject monkeyAlert = Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("MonkeyAlert"));

      //Definindo os parametros do objeto e inicializando o componente de alerta
      monkeyAlert.transform.SetParent(mascot.transform);
      monkeyAlert.transform.SetOrderInLayer(45);
      monkeyAlert.transform.localPosition = new Vector3(-5.6f, 8.2f, 0);
      monkeyAlert.transform.localScale = Statics.VECTOR3_ONE * 1.4f;

      monkeyAlert.transform.Rotate(Statics.VECTOR3_ZERO);

      monkeyAlert.transform.AddShadersToObject(true);

      alert = monkeyAlert.AddComponent<MonkeyMascotAlert>();

      this.mascot = mascot;
      mascot.SetDefaultAction(SkinEvent, mascot.PlayRandomPokeSound);
      currentAlertType = AlertType.NONE;
    }

    private void IdleAnimateMascot()
    {
    }

    public void PlayRandomMarkAnima()
    {
      mascot.PlayRandomMarkAnima();
    }

    public void PlayBingo()
    {
    }

    /// <summary>
    /// The bubble appears 0.3 seconds after this call, through a coroutine. NOFUND and NOPOWER play
    /// the no-chips animation and send the click to the store, and NOPOWER also hides the alert
    /// after 4 seconds. NONE or any other type throws.
    /// </summary>
    protected override void ShowAlert(AlertType type)
    {
      Utils.log("ALERT: " + type);

      StartCoroutine(DelayMonkeyAlert(0.3f));

      switch (type)
      {
        case AlertType.NOFUND:
          mascot.PlayAnima("Nochips_in");
          SetMascotEvent(() => NoFundEvent("coins"));
          break;
        case AlertType.SKIN:
          SetMascotEvent(SkinEvent);
          break;
        case AlertType.LEVELUP:
          SetMascotEvent(BonusEvent);
          break;
        case AlertType.NOPOWER:
          mascot.PlayAnima("Nochips_in");
          SetMascotEvent(() => NoFundEvent("powers"));
          Invoke("HideAlert", 4);
          break;
        default:
          throw new com.zalrotor.airong.error.ZalrotorException("NO ALERT SELECTED TO SHOW");
      }
    }

    /// <summary>
    /// Removing the earlier handlers means a click runs only the latest action; the button is then
    /// enabled.
    /// </summary>
    public override void SetMascotEvent(UnityEngine.Events.UnityAction callback)
    {
      mascot.button.RemoveAllEvents();
      mascot.button.AddClickEvent(() => HideAndAction(callback));
      mascot.button.Enable(true, 0.8f);
    }

    /// <summary>
    /// While a LEVELUP alert is current, clicks are ignored if the skin screen is open or a game is
    /// running: neither the callback nor HideAlert runs, so the alert stays up. In every other case
    /// the callback runs and then the alert hides.
    /// </summary>
    private void HideAndAction(UnityEngine.Events.UnityAction callback)
    {
      if (!(currentAlertType == AlertType.LEVELUP && inSkinScreen) &&
        !(currentAlertType == AlertType.LEVELUP && InGame) )
      {
        callback?.Invoke();
        HideAlert();
      }
    }

    private System.Collections.IEnumerator DelayMonkeyAlert(float delay)
    {
      yield return new WaitForSeconds(delay);
      alert.ShowAlert();
    }

    public void ApplySkin(int skinId)
    {
      mascot.ApplySkin(skinId);

      if (!view.inScreenTransition)
        mascot.PlayAnima("Clothes_change");
    }

    public override void RandomAnimaEvent()
    {
      mascot.PlayRandomIdleAnima();
    }

    public void playAnima(string animaName) => mascot.PlayAnima(animaName);

    /// <summary>
    /// Opens the skin screen only outside a game and when no screen transition is running;
    /// otherwise the click does nothing.
    /// </summary>
    public override void SkinEvent()
    {
      if (!InGame && !MonkeyView.ME.inScreenTransition)
      {
        inSkinScreen = true;
        MonkeyView.ME.TransitionToSkinScreen();
      }
    }

    /// <summary>
    /// Under the same guard, closes the skin screen: it reapplies the skin from settings, tells the
    /// view, plays the out animation and points clicks back at SkinEvent.
    /// </summary>
    public void SkinBackEvent()
    {
      if (!InGame && !MonkeyView.ME.inScreenTransition)
      {
        inSkinScreen = false;
        Utils.log("Apply Skin: " + SettingsController.ME.skin);
        ApplySkin(SettingsController.ME.skin);
        MonkeyView.ME.OnChooseSkin();
        mascot.PlayAnima("Clothes_out");
        SetMascotEvent(SkinEvent);
        HideAlert();
      }
    }

    public void BonusEvent()
    {
      inBonusScreen = true;
      LevelController.ME.levelUp();
    }
    public void endBonusEvent()
    {
	  inBonusScreen = false;
    }

    /// <summary>
    /// The store receives true only for "coins"; "powers" or any other text gives false.
    /// </summary>
    public void NoFundEvent(string stats)
    {
      Screens.STORE_SCREEN.trigger(
        new Carry(
          stats == "coins"
        )
      );
    }

    public void PowerUpEvent()
    {
      MonkeyRoundController.ME.CallPowerUp();
    }
  }
}
