/*
 * A clickable arrow under one card column for the rocket power-up. Initiate parents it to the
 * container 290 units down and builds its arrow clip, a hidden particle and a disabled button, so
 * the arrow does nothing until something enables bt. A click disables the button, passes the arrow
 * to SiriCardd.ME.HideArrows, plays the particle and clip, and hands the arrow with its column to
 * the power-up component. Hide disables the button, stops the clip and hides the particle.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.siri.components.card;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.main;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.powerup
{
    // One arrow under each column of the card: the player picks the column the rocket power-up shoots up
    public class RocketArrow : ZENMERIAComponent
    {
        public int column;
        public ZalrotorMovieClip arrowAnimation;
        public ZalrotorParticle particleArrow;
        public ZalrotorButton bt;

        public void Initiate(int column, GameObject container, float posX)
        {
            this.column = column;
            transform.SetParent(container.transform);
            transform.localScale = Statics.VECTOR3_ONE;
            transform.localPosition = new Vector3(posX, -290, 0);

            arrowAnimation = gameObject.AddComponent<ZalrotorMovieClip>();
            arrowAnimation.AddMovie(SiriAssetController.ME.GetSprites("arrow"), 24);
            arrowAnimation.loop = 0;

            // The particle is created from the asset and attached under this arrow at the power-up
            // layer order.
            particleArrow = Instantiate(SiriAssetController.ME.GetAsset<GameObject>("particle_arrow"))
                .AddComponent<ZalrotorParticle>().Initiate(transform, SiriPowerUpComp.POWERUP_LAYER_ORDER);
            particleArrow.gameObject.SetActive(false);

            bt = gameObject.AddComponent<ZalrotorButton>();
            bt.AddClickEvent(OnChoice);
            bt.Disable();

            // arrowAnimation sits on this same GameObject, so this line deactivates the whole
            // arrow until it is shown.
            arrowAnimation.gameObject.SetActive(false);
        }

        private void OnChoice()
        {
            bt.Disable();
            SiriCardd.ME.HideArrows(this);
            particleArrow.PlayParticles(false);
            arrowAnimation.Play();
            SiriView.ME.powerUpComp.OnRocketColumnChosen(this);
        }

        public void Hide()
        {
            bt.Disable();
            arrowAnimation.Stop();
            particleArrow.gameObject.SetActive(false);
        }
    }
}
