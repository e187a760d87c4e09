/*
 * Drives the extra-ball buy panel and the stage around it. The panel switches between the
 * regular-balls phase and the extra-balls phase. Awake looks up the scene objects by name, adds
 * image, text and button components, and wires the buy button to the round controller. The
 * On/Enable/Disable methods then show or hide the buy button, price or free label, coin and the
 * shared end button on BatView. Scale-from-zero tweens make the buttons pop in. The playExtraSound
 * flag links OnRegularBalls to the next OnExtraBalls.
 */
using System;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.bat.entity;
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;


namespace com.zalrotor.zenmeria.bat.components.balls {
  public class BatBallPanel : ZENMERIAComponent {
    private ZalrotorImage          ballStageLeft;
    private ZalrotorImage          ballStageRight;
    private Image                 bgExtraBall;
    private ZalrotorImage          coin;
    private ZalrotorText           labelExtra;
    private ZalrotorText           labelValue;
    private ZalrotorText           labelFreeValue;
    private ZalrotorButton         extraPrizeComp;
    private ZalrotorMovieClip      bigBallShine;


    // Use this for initialization
    void Awake() {
      //Extra Ball
      var ballStage = GameObject.Find("BallStage");
      ballStageLeft  = TransformChildAddComponent<ZalrotorImage>(ballStage, "bgLeft");
      ballStageRight = TransformChildAddComponent<ZalrotorImage>(ballStage, "bgRight");

      GameObject ballPanel = GameObject.Find("BallPanel/BigBallExtra");
      labelExtra           = TransformChildAddComponent<ZalrotorText>(ballPanel, "LabelExtra");
      labelValue           = TransformChildAddComponent<ZalrotorText>(ballPanel, "LabelValue");
      labelFreeValue       = TransformChildAddComponent<ZalrotorText>(ballPanel, "LabelFree");
      coin                 = TransformChildAddComponent<ZalrotorImage>(ballPanel, "Coin");

      bigBallShine = GameObject.Find("Shine").AddComponent<ZalrotorMovieClip>();
      // The shine clip uses the "extraballshine" frames and is hidden until ShineBallMatch plays
      // it.
      bigBallShine.AddMovie(CommonAssetController.ME.GetSprites("extraballshine"), 12, true);
      bigBallShine.gameObject.SetActive(false);

      coin.SetSprite(CommonAssetController.ME.GetSprite("iconchip"), true);
      // Fixes the chip icon to 50 by 50 after its sprite is set.
      coin.GetComponent<RectTransform>().sizeDelta = new Vector2(50f, 50f);

      ballStageLeft.SetSprite(BatAssetController.ME.GetSprite("bgextra"), true);
      ballStageRight.SetSprite(BatAssetController.ME.GetSprite("bgextra"), true);
      extraPrizeComp = ballPanel.AddComponent<ZalrotorButton>();
      // Clicking anywhere on the big extra-ball panel asks the round controller to buy an extra
      // ball.
      extraPrizeComp.AddClickEvent(() => BatRoundController.ME.BuyExtraBall());

      // The panel's own Image is the buy button's background, which EnableBuyExtra and
      // DisableBuyExtra toggle.
      bgExtraBall = extraPrizeComp.gameObject.GetComponent<Image>();

      extraPrizeComp.gameObject.AddComponent<ZalrotorImage>().SetSprite(BatAssetController.ME.GetSprite("btextra"), true);
    }


    /// <summary>
    /// Hides all extra-ball UI and the end button for the regular draw phase.
    /// </summary>
    public void OnRegularBalls() {
      BatView.ME.bigBallBorder.gameObject.SetActive(true);
      extraPrizeComp.gameObject.SetActive(false);
      labelExtra.gameObject.SetActive(false);
      BatView.ME.buttonEnd.gameObject.SetActive(false);
      coin.gameObject.SetActive(false);
      labelValue.gameObject.SetActive(false);
      labelFreeValue.gameObject.SetActive(false);

      ballStageLeft.Disable();
      ballStageRight.Disable();

      // Re-arms the extra-ball sound so the next OnExtraBalls plays it once.
      playExtraSound = true;
    }

    /// <summary>
    /// Starts false, so the sound plays only if OnRegularBalls has run since the last OnExtraBalls.
    /// </summary>
    private bool playExtraSound;

    public void OnExtraBalls(bool enableButtonEnd) {
      BatView.ME.bigBallBorder.gameObject.SetActive(false);
      ballStageLeft.Enable();
      ballStageRight.Enable();
      if (playExtraSound) {
        playExtraSound = false;
        SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("extra_ball"), 1f, 0f);
      }

      // The buy button appears by growing from zero to full scale over 0.2 s after a 0.8 s delay.
      extraPrizeComp.transform.localScale = Statics.VECTOR3_ZERO;
      extraPrizeComp.transform.DOScale(Statics.VECTOR3_ONE, 0.2f).SetDelay(0.8f);

      extraPrizeComp.gameObject.SetActive(true);
      labelExtra.gameObject.SetActive(true);
      coin.gameObject.SetActive(true);
      extraPrizeComp.Enable(true, 0.3f);
      if (enableButtonEnd)
        EnableButtonEnd();
    }


    public void DisableBuyExtra(bool hideEndButton = false) {
      BatView.ME.buttonEnd.Disable();
      BatView.ME.buttonEnd.gameObject.SetActive(false);
      extraPrizeComp.Disable();

      // Stops any pending pop-in scale tween, so it cannot resize the button after it is hidden.
      extraPrizeComp.transform.DOKill();
      extraPrizeComp.gameObject.SetActive(false);

      bgExtraBall.enabled = false;

      if (hideEndButton)
        BatView.ME.buttonEnd.gameObject.SetActive(false);
    }

    /// <summary>
    /// With onPowerup set, the background Image stays off and the button sits higher, at y 320
    /// instead of 279.
    /// </summary>
    public void EnableBuyExtra(bool enableButtonEnd, bool onPowerup = false) {
      bgExtraBall.enabled = !onPowerup;
      extraPrizeComp.gameObject.SetActive(true);
      extraPrizeComp.transform.GetComponent<RectTransform>().anchoredPosition3D = onPowerup ? new Vector3(2, 320) : new Vector3(2, 279);
      extraPrizeComp.transform.localScale                                       = Statics.VECTOR3_ZERO;
      // Once the 0.2 s pop-in finishes, the button is enabled and its background and visibility
      // are applied again.
      extraPrizeComp.transform.DOScale(Statics.VECTOR3_ONE, 0.2f).SetDelay(0.3f).OnComplete(
        () => {
          extraPrizeComp.Enable(true, 0.8f);
          bgExtraBall.enabled = !onPowerup;
          extraPrizeComp.gameObject.SetActive(true);

          if (enableButtonEnd)
            EnableButtonEnd();
        });
    }

    private void EnableButtonEnd() {
      BatView.ME.buttonEnd.gameObject.SetActive(true);
      BatView.ME.buttonEnd.Enable(true, 0f);
      BatView.ME.buttonEnd.transform.localScale = Statics.VECTOR3_ZERO;
      // The end button pops in from zero scale over 0.6 s with an overshooting InOutBack ease.
      BatView.ME.buttonEnd.transform.DOScale(Statics.VECTOR3_ONE, 0.6f).SetEase(Ease.InOutBack);
    }

    /// <summary>
    /// A nonzero price shows its absolute value, so -30 and 30 both display "30". Zero shows the
    /// localized uppercase "free" label instead.
    /// </summary>
    public void UpdateValue(int coins) {
      if (coins != 0) {
        labelValue.text = Math.Abs(coins).ToString();
        labelValue.gameObject.SetActive(true);
        labelFreeValue.gameObject.SetActive(false);
        return;
      }

      labelFreeValue.text = Dictio.ME.Upper("free");
      labelFreeValue.gameObject.SetActive(true);
      labelValue.gameObject.SetActive(false);
    }

    public void ShineBallMatch() {
      bigBallShine.gameObject.SetActive(true);
      // Setting loop to 0 makes the shine play through, and the completion callback hides it
      // again.
      bigBallShine.loop = 0;
      bigBallShine.OnCompleteAnimation(() => bigBallShine.gameObject.SetActive(false));
      bigBallShine.Play();
    }

    public void ShowExtraBallsInstructions() => BatView.ME.getInstructions().ShowExtraInstructions(false);
  }
}
