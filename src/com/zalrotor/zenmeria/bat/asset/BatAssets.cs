/*
 * Holds the bat game's string keys for asset bundles, scene and sounds, and the loader screen
 * shown while they load. In Awake, BatLoader sets the loader's background, bat and logo sprites
 * through the inherited setSprite and attaches a localized "loading" label. The logo key depends
 * on the current asset locale. Start then pulses that label, and OnDestroy stops the pulse, so
 * Awake must run before either of them.
 */
using com.zalrotor.airong.asset;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.room;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.entity;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.ui.d2;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.main.i18n;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.bat.asset {
  /// <summary>
  /// Keys for the bat game's sprite, generic and sound asset bundles and for its game scene.
  /// </summary>
  public abstract class BatAssets {
    public const string BAT_SPRITE_ASSETS  = "batspriteassets";
    public const string BAT_GENERIC_ASSETS = "batgenericassets";
    public const string BAT_SOUND_ASSETS   = "batsoundassets";
    public const string BAT_GAME_SCENE     = "batgame";
  }

  public class BatLoader : ZENMERIALoaderScreenController {
    private ZalrotorText loadLabel;

    public override void LoadValueChanged(float value) {}

    // Use this for instatiation
    public void Awake() {
      // Each first argument names a child object of the loader and each second argument is the
      // sprite key given to it.
      setSprite("BG2", "loader_bat2", false);
      setSprite("BG1", "loader_bat1", false);

      setSprite("Bat1", "bat1", true);
      setSprite("Bat2", "bat2", true);
      setSprite("Bat3", "bat3", true);
      setSprite("Bat4", "bat4", true);

      // The logo key ends with the asset locale's language, so each language needs its own
      // "logo_bat_" sprite.
      var assetName = "logo_bat_" + ZENMERIALocaleManager.ME.myAssetLocale.language;
      setSprite("Logo", assetName, true);
      // The ZalrotorText is added to the existing "Label" child here, so Start can rely on
      // loadLabel being set.
      loadLabel      = transform.FindChild("Label").gameObject.AddComponent<ZalrotorText>();
      loadLabel.text = Dictio.ME.Get("loading").ToUpper();
    }

    public void Start() {
      // Fades the label's Text to 0.3 alpha over one second at constant speed, and a loop count of
      // -1 makes it swing back and forth forever.
      loadLabel.gameObject.GetComponent<UnityEngine.UI.Text>().DOFade(0.3f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    public override void OnDestroy() {
      // Kills the endless fade tween on the same Text so it does not keep running against a
      // destroyed object.
      loadLabel.gameObject.GetComponent<UnityEngine.UI.Text>().DOKill();
    }
  }

  /// <summary>
  /// Sound clip keys used by the bat game for music tracks, power-up effects, slot spins and
  /// prizes.
  /// </summary>
  public abstract class BatSoundID {
    public const string BAT_IDLE_MUSIC      = "TrilhaBatIdle";
    public const string BAT_GAME_MUSIC      = "TrilhaBatGame";
    public const string BAT_GAME_HOT_MUSIC  = "TrilhaBatHot";
    public const string FLASHLIGHT_SHOW     = "PowerFlashLight1";
    public const string FLASHLIGHT_CHOOSE   = "PowerFlashLight2";
    public const string FLASHLIGHT_BAT      = "PowerFlashLight3";
    public const string CRYSTAL_MARK        = "PowerCrystal";
    public const string CRYSTAL_INIT        = "PowerCrystal2";
    public const string MUSHROOM            = "PowerMushroom";
    public const string STALACTITE          = "PowerStalactite";
    public const string SPIDER              = "PowerSpider1";
    public const string SPIDER_MARK         = "PowerSpider2";
    public const string SLOT_1              = "p_slot1_v2";
    public const string SLOT_2              = "p_slot2";
    public const string ACTIVE_POWERUP      = "ActivePowerUp";
    public const string SLOTBALL            = "PowerSlot";
    public const string SLOTBALL_SPIN       = "PowerSlotSpin";
    public const string SLOTBALL_SPIN_NO_PRIZE = "PowerSlotPrize0";
    public const string SLOTBALL_SPIN_PRIZE    = "PowerSlotPrize1";
    public const string SLOTBALL_SPIN_PRIZE_WILD    = "PowerSlotPrize2";
    public const string PRIZE_FIRST         = "Prize1";
    public const string PRIZE_SECOND         = "Prize2";
    public const string PRIZE_THIRD         = "Prize3";
    public const string PRIZE_FOURTH         = "Prize4";
    public const string PRIZE_JACKPOT       = "PrizeJackpot";
    public const string BAT_BONUS_LOOP_MUSIC     = "trilha_levelup1";
    public const string BAT_BONUS_END_MUSIC     = "trilha_levelup2";
  }
}
