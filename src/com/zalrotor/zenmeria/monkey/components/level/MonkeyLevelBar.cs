/*
 * Drives the monkey level progress slider and its animated bonus state. Awake wraps the slider's
 * child objects and loads their sprites. UpdateBar then tweens the slider to each new progress
 * value and calls CheckFilled when the tween ends. CheckFilled switches between the static fill
 * and the looping animation, and changes which rect the slider fills, depending on whether the
 * level is full and the mascot is not in game. oldProgress holds the last target so each tween
 * starts from it.
 */
using DG.Tweening;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.components.level;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.airong.dp;
using com.zalrotor.zenmeria.components.mascots.alert;

namespace com.zalrotor.zenmeria.monkey.components.level
{
    public class MonkeyLevelBar : LevelBar
    {
        private Slider sliderBar;
        private ZalrotorImage bg;
        private ZalrotorImage imageBar;
        private ZalrotorMovieClip animaFilledBar;
        private ZalrotorText labelLevel;
        /// <summary>
        /// Last progress target in slider units (already multiplied by 100). It is the start point
        /// of the next tween.
        /// </summary>
        private float oldProgress;
        /// <summary>
        /// The slider fills one of these two rects: rectFilled normally and rectFilledBonus while
        /// the bonus animation shows.
        /// </summary>
        private RectTransform rectFilledBonus, rectFilled;

        private void Awake()
        {
            // All parts are found by name under the "Slider" child, so renaming those objects
            // breaks Awake.
            Transform t = transform.FindChild("Slider");
            GameObject bgObj = t.Find("Background").gameObject;
            bgObj.GetComponent<Image>().sprite = MonkeyAssetController.ME.GetSprite("levelbar1");
            bg = bgObj.AddComponent<ZalrotorImage>();

            Transform fillObj = t.Find("Fill");
            fillObj.GetComponent<Image>().sprite = MonkeyAssetController.ME.GetSprite("levelbar2");
            imageBar = fillObj.gameObject.AddComponent<ZalrotorImage>();
            imageBar.image.preserveAspect = false;
            rectFilled = fillObj.gameObject.GetComponent<RectTransform>();

            animaFilledBar = t.Find("Filled").gameObject.AddComponent<ZalrotorMovieClip>();
            // Loads the "levelbar_on" frames as the bonus animation, using 12 as the AddMovie rate
            // argument.
            animaFilledBar.AddMovie(MonkeyAssetController.ME.GetSprites("levelbar_on"), 12);
            animaFilledBar.preserveAspect = false;
            rectFilledBonus = animaFilledBar.gameObject.GetComponent<RectTransform>();

            labelLevel = t.Find("labelLevel").gameObject.AddComponent<ZalrotorText>();
            // The level is padded to two digits, so level 7 shows as the localized short level
            // word followed by "07".
            labelLevel.text = Dictio.ME.Upper("levelShort") + " " + LevelController.ME.level.ToString("00");

            // The bonus animation starts hidden, and EnableBonusBar is the only step here that
            // shows it.
            animaFilledBar.gameObject.SetActive(false);

            sliderBar = GetComponentInChildren<Slider>();
        }

        public void UpdateText()
        {
            // Rebuilds the label the same way Awake does, picking up the current LevelController
            // level.
            labelLevel.text = Dictio.ME.Upper("levelShort") + " " + LevelController.ME.level.ToString("00");
        }

        public override void UpdateBar(float progress)
        {
            // Progress arrives as a fraction. For example, 0.45 becomes 45, and the slider tweens
            // there over one second.
            progress *= 100;
            // Snaps the slider back to the previous target before tweening, so each animation
            // starts from the last recorded value even if an earlier tween had not finished.
            sliderBar.value = oldProgress;
            DOTween.To(() => sliderBar.value, x => sliderBar.value = x, progress, 1f).OnComplete(CheckFilled);
            oldProgress = progress;
        }

        public override void CheckFilled()
        {
            // The active check stops a repeated full level from restarting the animation and
            // raising the max level alert again. If the level is not full, or the mascot is in
            // game, the static bar is restored.
            if (LevelController.ME.filled && !ZalrotorSingleton<MonkeyMascotController>.ME.InGame) { if (!animaFilledBar.gameObject.activeSelf) EnableBonusBar(); } else DisableBonusBar();
        }

        public void ResetBar()
        {
            // Clears oldProgress as well, so the next UpdateBar tweens up from zero rather than
            // from the old level.
            sliderBar.value = 0;
            oldProgress = 0;
            DisableBonusBar();
        }

        private void EnableBonusBar()
        {
            // The fill rect is swapped before the value is set, so the full value sizes the
            // animated rect instead of the static one.
            sliderBar.fillRect = rectFilledBonus;
            sliderBar.value = 100; //sets the fillRect based on percent (this will only work for the default fill direction)
            imageBar.gameObject.SetActive(false);
            animaFilledBar.gameObject.SetActive(true);
            animaFilledBar.Play();
            ZalrotorSingleton<MonkeyMascotController>.ME.AlertNewItem(AlertType.ALERT_LEVEL_MAX);
        }

        private void DisableBonusBar()
        {
            // Each step is guarded, so DisableBonusBar is safe to call repeatedly from CheckFilled
            // and ResetBar.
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
