/*
 * Siri's level bar. Awake puts sprites and Zalrotor wrappers on the Slider's Background, Fill,
 * Filled and labelLevel children, and the bar then switches between two looks. UpdateBar tweens
 * the slider to the new progress. When the tween ends, CheckFilled shows the animated bonus fill
 * if the level is filled and the mascot is not in game, and otherwise restores the plain fill.
 * ResetBar empties the bar, and ShowSunBooster briefly shows a sun icon, but only while the
 * current power-up is the sun.
 */
using DG.Tweening;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.level;
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.siri.engine.powerups;
using UnityEngine;
using UnityEngine.UI;

namespace com.zalrotor.zenmeria.siri.components.level
{
    public class SiriLevelBar : LevelBar
    {
        private Slider sliderBar;
        private ZalrotorImage imageBar;
        private ZalrotorImage sunBooster;
        private ZalrotorMovieClip animaFilledBar;
        private ZalrotorText labelLevel;
        /// <summary>
        /// The last target passed to UpdateBar, already multiplied by 100. Each new tween starts
        /// from this value.
        /// </summary>
        private float oldProgress;
        private RectTransform rectFilledBonus, rectFilled;

        private void Awake()
        {
            Transform t = transform.FindChild("Slider");
            GameObject bgObj = t.Find("Background").gameObject;
            bgObj.GetComponent<Image>().sprite = SiriAssetController.ME.GetSprite("levelbar1");
            bgObj.AddComponent<ZalrotorImage>();

            Transform fillObj = t.Find("Fill");
            fillObj.GetComponent<Image>().sprite = SiriAssetController.ME.GetSprite("levelbar2");
            imageBar = fillObj.gameObject.AddComponent<ZalrotorImage>();
            imageBar.image.preserveAspect = false;
            rectFilled = fillObj.gameObject.GetComponent<RectTransform>();

            animaFilledBar = t.Find("Filled").gameObject.AddComponent<ZalrotorMovieClip>();
            animaFilledBar.AddMovie(SiriAssetController.ME.GetSprites("levelbar_on"), 12);
            animaFilledBar.preserveAspect = false;
            rectFilledBonus = animaFilledBar.gameObject.GetComponent<RectTransform>();

            labelLevel = t.Find("labelLevel").gameObject.AddComponent<ZalrotorText>();
            // UpdateText writes to labelLevel, so it must run after the line above assigns it.
            UpdateText();

            sunBooster = AddImage(SiriAssetController.ME, "sunbooster");
            sunBooster.gameObject.SetActive(false);

            animaFilledBar.gameObject.SetActive(false);

            // Every bar method below uses sliderBar, so none of them works before Awake has run.
            sliderBar = GetComponentInChildren<Slider>();
        }

        public void UpdateText()
        {
            // The level is always shown with two digits: level 7 gives the upper-cased
            // "levelShort" text followed by " 07".
            labelLevel.text = Dictio.ME.Upper("levelShort") + " " + LevelController.ME.level.ToString("00");
        }

        public override void UpdateBar(float progress)
        {
            // Progress arrives as a fraction, so 0.35 becomes 35 on the slider.
            progress *= 100;
            // Setting the slider back to the previous target makes the tween start from there,
            // even after EnableBonusBar has pushed the value to 100.
            sliderBar.value = oldProgress;
            // The getter reads the value that was just set, so the tween runs from oldProgress to
            // progress over one second and then lets CheckFilled choose the fill.
            DOTween.To(() => sliderBar.value, x => sliderBar.value = x, progress, 1f).OnComplete(CheckFilled);
            oldProgress = progress;
        }

        public override void CheckFilled()
        {
            // The activeSelf check stops a repeated call from restarting the animation and raising
            // the max-level alert again. Any other state falls back to the plain fill.
            if (LevelController.ME.filled && !SiriMascotController.ME.InGame) { if (!animaFilledBar.gameObject.activeSelf) EnableBonusBar(); } else DisableBonusBar();
        }

        public void ResetBar()
        {
            sliderBar.value = 0;
            // oldProgress is cleared too, so the next UpdateBar tween starts from zero instead of
            // from the old level.
            oldProgress = 0;
            DisableBonusBar();
        }

        // The sun power-up boosts the xp: the sun shines over the bar while it is being called
        public void ShowSunBooster()
        {
            if (!(SiriPowerUpController.ME.powerup is SunPowerUp)) return;

            // Killing the running tweens first lets a second call restart the animation from scale
            // zero.
            sunBooster.transform.DOKill();
            sunBooster.gameObject.SetActive(true);
            sunBooster.transform.localScale = Statics.VECTOR3_ZERO;
            // The icon grows with OutBack while turning half a turn, then shrinks to nothing and
            // hides itself.
            DOTween.Sequence()
                .Append(sunBooster.transform.DOScale(Statics.VECTOR3_ONE, 0.4f).SetEase(Ease.OutBack))
                .Join(sunBooster.transform.DOLocalRotate(new Vector3(0, 0, 180), 1.5f))
                .Append(sunBooster.transform.DOScale(Statics.VECTOR3_ZERO, 0.3f).SetDelay(0.8f))
                .AppendCallback(() => sunBooster.gameObject.SetActive(false));

            SoundController.ME.PlayFx(SiriAssetController.ME.GetAsset<AudioClip>("p_sun"));
        }

        private void EnableBonusBar()
        {
            // The slider now drives the animated rect instead of the plain fill, and a value of
            // 100 shows it full.
            sliderBar.fillRect = rectFilledBonus;
            sliderBar.value = 100;
            imageBar.gameObject.SetActive(false);
            animaFilledBar.gameObject.SetActive(true);
            animaFilledBar.Play();
            // The max-level alert fires each time the bonus look is switched on.
            SiriMascotController.ME.AlertNewItem(AlertType.ALERT_LEVEL_MAX);
        }

        private void DisableBonusBar()
        {
            // The fill rect is always swapped back. The activeSelf checks mean nothing else
            // changes when the bonus look is already off.
            sliderBar.fillRect = rectFilled;
            if (!imageBar.gameObject.activeSelf) imageBar.gameObject.SetActive(true);
            if (animaFilledBar.gameObject.activeSelf)
            {
                animaFilledBar.Stop();
                animaFilledBar.gameObject.SetActive(false);
            }
        }
    }
}
