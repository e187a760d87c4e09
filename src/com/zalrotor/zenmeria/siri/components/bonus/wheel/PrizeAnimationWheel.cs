/*
 * Coordinates the prize display for the bonus wheel: Awake adds the marker, key, bag, case and
 * gift components to this object and spawns four particle effects, SetState shows the model for a
 * won prize and wires its click back to bonusWheel, and PlayAnimation plays the effects and
 * opening for that prize. bonusWheel must be set before a shown prize is clicked, and reset clears
 * the models and stops every particle effect between uses.
 */
using System;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.siri.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.bonus.wheel
{
    public class PrizeAnimationWheel : ZENMERIAComponent
    {
        private MarkerAnimation marker;
        private KeyAnimation keyy;
        private BagAnimation bag;
        private CaseAnimation casee;
        private GiftAnimation gift;
        private ZalrotorParticle coinsParticle;
        private ZalrotorParticle energyParticle;
        private ZalrotorParticle confetiParticle;
        private ZalrotorParticle shineParticle;
        /// <summary>
        /// Set from outside; every OnCollect handler wired in SetState calls it, so it must not be
        /// null by the time a prize is clicked.
        /// </summary>
        public BonusWheelScreenController bonusWheel;

        public void Awake()
        {
            // Each child component sits on this same GameObject; on an active object Unity runs
            // each one's Awake as it is added, so their models exist by the time reset or SetState
            // calls them.
            marker = gameObject.AddComponent<MarkerAnimation>();
            keyy = gameObject.AddComponent<KeyAnimation>();
            bag = gameObject.AddComponent<BagAnimation>();
            casee = gameObject.AddComponent<CaseAnimation>();
            gift = gameObject.AddComponent<GiftAnimation>();

            var particulas = CommonAssetController.ME.GetAsset<GameObject>("chip_explosion");
            GameObject chipParticle = UnityEngine.Object.Instantiate(particulas);
            // The effects get local positions after Initiate: chips and energy at y -2, near the
            // models' sunken height, and confetti at y 10, high above; the shine keeps whatever
            // position Initiate gives it.
            coinsParticle = chipParticle.AddComponent<ZalrotorParticle>().Initiate(transform, 120);
            coinsParticle.transform.localPosition = new Vector3(0f, -2f, 0f);
            GameObject energyBurst = UnityEngine.Object.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("energy_explosion"));
            energyParticle = energyBurst.AddComponent<ZalrotorParticle>().Initiate(transform, 121);
            energyParticle.transform.localPosition = new Vector3(0f, -2f, 0f);

            GameObjectUtils.AddShadersToObject(energyBurst.transform, true);
            GameObject confetiBurst = UnityEngine.Object.Instantiate(SiriAssetController.ME.GetAsset<GameObject>("confeti_butterfly"));
            confetiParticle = confetiBurst.AddComponent<ZalrotorParticle>().Initiate(transform, 120);
            confetiParticle.transform.localPosition = new Vector3(0f, 10f, 0f);

            GameObject chestPopEffect = UnityEngine.Object.Instantiate(SiriAssetController.ME.GetAsset<GameObject>("shine_xplosion"));
            shineParticle = chestPopEffect.AddComponent<ZalrotorParticle>().Initiate(transform, 120);
        }

        public void reset()
        {
            // All of these fields are filled in Awake, so reset must not run before it.
            bag.reset();
            casee.reset();
            gift.reset();
            marker.reset();
            keyy.reset();

            coinsParticle.StopParticles();
            confetiParticle.StopParticles();
            shineParticle.StopParticles();
            energyParticle.StopParticles();
        }

        public void SetState(WheelItem.WheelItemState type)
        {
            // Only DAUBER, GIFT, GIFT_SPECIAL, KEY and SKIN show a model here; the power-up, CHIP
            // and ENERGY states and any other value show nothing.
            switch (type)
            {
                case WheelItem.WheelItemState.DAUBER:
                    casee.Show();
                    // The handler captures type, so a click reports the same state that was shown,
                    // for example GIFT_SPECIAL rather than GIFT.
                    casee.OnCollect = () =>
                    {
                        bonusWheel.PlayAnimation(type);
                    };
                    break;
                case WheelItem.WheelItemState.GIFT:
                case WheelItem.WheelItemState.GIFT_SPECIAL:
                    gift.Show();
                    gift.OnCollect = () =>
                    {
                        bonusWheel.PlayAnimation(type);
                    };
                    break;
                case WheelItem.WheelItemState.POWERUP_CLAW:
                case WheelItem.WheelItemState.POWERUP_CLOUD:
                case WheelItem.WheelItemState.POWERUP_LEAF:
                case WheelItem.WheelItemState.POWERUP_ROCKET:
                case WheelItem.WheelItemState.POWERUP_SHELL:
                case WheelItem.WheelItemState.POWERUP_SUN:
                    break;
                case WheelItem.WheelItemState.CHIP:
                    break;
                case WheelItem.WheelItemState.ENERGY:
                    break;
                case WheelItem.WheelItemState.KEY:
                    keyy.Show();
                    keyy.OnCollect = () =>
                    {
                        bonusWheel.PlayAnimation(type);
                    };
                    break;
                case WheelItem.WheelItemState.SKIN:
                    // For SKIN the handler is assigned before Show, the other cases assign it
                    // after; either way it is in place before any click.
                    bag.OnCollect = () =>
                    {
                        bonusWheel.PlayAnimation(type);
                    };
                    bag.Show();
                    break;
                default:
                    break;
            }
        }

        public void PlayAnimation(WheelItem.WheelItemState type)
        {
            // Each named case plays the confetti burst; the other effects, the opening and the
            // sound differ by prize, and KEY and SKIN play no sound here.
            switch (type)
            {
                case WheelItem.WheelItemState.DAUBER:
                    confetiParticle.PlayParticles();
                    casee.Open();
                    // The marker appears 2.5 s after the case starts opening.
                    marker.Show(2.5f);
                    ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_daub_outfit"), 1f, 0.2f);
                    break;
                case WheelItem.WheelItemState.GIFT:
                case WheelItem.WheelItemState.GIFT_SPECIAL:
                    gift.Open();
                    confetiParticle.PlayParticles();
                    coinsParticle.PlayParticles(false, 0.5f);
                    energyParticle.PlayParticles(false, 1.8f);
                    ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_chips2"), 1f, 0.2f);
                    break;
                case WheelItem.WheelItemState.POWERUP_CLAW:
                case WheelItem.WheelItemState.POWERUP_CLOUD:
                case WheelItem.WheelItemState.POWERUP_LEAF:
                case WheelItem.WheelItemState.POWERUP_ROCKET:
                case WheelItem.WheelItemState.POWERUP_SHELL:
                case WheelItem.WheelItemState.POWERUP_SUN:
                    confetiParticle.PlayParticles();
                    // Power-ups get the shine burst in place of an opening, since SetState shows
                    // no model for them.
                    shineParticle.PlayParticles();
                    ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_energy"), 1f, 0.2f);
                    break;
                case WheelItem.WheelItemState.CHIP:
                    confetiParticle.PlayParticles();
                    coinsParticle.PlayParticles();
                    ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_chips1"), 1f, 0.2f);
                    break;
                case WheelItem.WheelItemState.ENERGY:
                    confetiParticle.PlayParticles();
                    energyParticle.PlayParticles(false, 0.5f);
                    ZalrotorSingleton<SoundController>.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("wprize_energy"), 1f, 0.2f);
                    break;
                case WheelItem.WheelItemState.KEY:
                    confetiParticle.PlayParticles();
                    keyy.Open();
                    break;
                case WheelItem.WheelItemState.SKIN:
                    confetiParticle.PlayParticles();
                    bag.Open();
                    break;
                default:
                    break;
            }
        }
    }
}
