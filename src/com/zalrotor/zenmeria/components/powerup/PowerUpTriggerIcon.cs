/*
 * Drives a power-up trigger icon with two sprite animations held in child objects. Awake grabs the
 * Image, builds an electric and a smoke clip from shared sprites and hides both. Animation plays
 * the electric clip and HideAnimation plays the smoke clip; each cancels any pending hide and
 * schedules a new one 2.5 seconds later that deactivates both clips, so calling either again
 * restarts that timer. HideAnimation also schedules Disable after 0.2 seconds to deactivate the
 * whole icon, and Enable reactivates it with a white, fully opaque tint.
 */
using UnityEngine;
using UnityEngine.UI;

using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.controllers;

namespace com.zalrotor.zenmeria.components.powerup
{
    public class PowerUpTriggerIcon : ZENMERIAComponent
    {
        public Image Image { get; private set; }

        // animations
        ZalrotorMovieClip eletricAnimation;
        ZalrotorMovieClip smokeAnimation;

        /// <summary>
        /// Invoke and CancelInvoke look the method up by this string, so it must stay equal to the
        /// name of InvokeHideAnimation.
        /// </summary>
        const string INVOKE_HIDE_ANIMATION = "InvokeHideAnimation";

        void Awake()
        {
            Image = transform.GetComponent<Image>();
            // Turned off so the icon does not take pointer hits meant for controls underneath it.
            Image.raycastTarget = false;

            // ELECTRIC
            eletricAnimation = transform.FindChild("eletricAnimation").gameObject.AddComponent<ZalrotorMovieClip>();
            eletricAnimation.AddMovie(CommonAssetController.ME.GetSprites("power_trigger"), 24, true);
            eletricAnimation.gameObject.SetActive(false);

            // SMOKE
            smokeAnimation = transform.FindChild("smokeAnimation").gameObject.AddComponent<ZalrotorMovieClip>();
            smokeAnimation.AddMovie(CommonAssetController.ME.GetSprites("power_off"), 24, true);
            smokeAnimation.gameObject.SetActive(false);
        }

        public void Animation()
        {
            // cancel if already ran
            CancelInvoke(INVOKE_HIDE_ANIMATION);

            // prepare animation
            eletricAnimation.Stop();
            eletricAnimation.loop = 2;
            eletricAnimation.gameObject.SetActive(true);

            Invoke(INVOKE_HIDE_ANIMATION, 2.5f);

            // animate
            eletricAnimation.Play();
        }

        void InvokeHideAnimation()
        {
            eletricAnimation.gameObject.SetActive(false);
            smokeAnimation.gameObject.SetActive(false);
        }

        public void HideAnimation()
        {
            // cancel if already ran
            CancelInvoke(INVOKE_HIDE_ANIMATION);

            smokeAnimation.Stop();
            smokeAnimation.loop = 0;
            smokeAnimation.gameObject.SetActive(true);

            Invoke (INVOKE_HIDE_ANIMATION, 2.5f);

            // animate
            smokeAnimation.Play();
            Invoke ("Disable", 0.2f);

        }

        public void Enable()
        {
            gameObject.SetActive(true);

            gameObject.GetComponent<Image>().color = ColorUtils.ColorHEX(0xffffff, 1.0f);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
