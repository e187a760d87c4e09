/*
 * Plays the reward effects shown when the wheel lands on a prize. Awake attaches the five prize
 * animation components to this GameObject and instantiates four particle prefabs, passing this
 * transform to ZalrotorParticle.Initiate. Each Play method fires the confetti plus the effects for
 * one prize type, and reset hides every animation and stops every particle so the next spin starts
 * clean. Awake must run before any other method, since all of them use the fields it fills.
 */
using UnityEngine;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.monkey.components.bonus.wheel
{
    public class PrizeAnimationWheel : ZENMERIAComponent
    {
        MarkerAnimation marker;
        KeyAnimation keyy;
        BagAnimation bag;
        CaseAnimation casee;
        GiftAnimation gift;

        ZalrotorParticle coinsParticle;
        ZalrotorParticle energyParticle;
        ZalrotorParticle confetiParticle;
        ZalrotorParticle shineParticle;
        public void Awake() {
            // On an active GameObject, AddComponent runs each component's Awake immediately, so
            // their models exist before reset or any Play method is called.
            marker = gameObject.AddComponent<MarkerAnimation>();
            keyy = gameObject.AddComponent<KeyAnimation>();
            bag = gameObject.AddComponent<BagAnimation>();
            casee = gameObject.AddComponent<CaseAnimation>();
            gift = gameObject.AddComponent<GiftAnimation>();

            GameObject chipParticle = Instantiate(CommonAssetController.ME.GetAsset<GameObject>("chip_explosion"));
            coinsParticle = chipParticle.AddComponent<ZalrotorParticle>().
                Initiate(transform, 120);
            // Offsets are set after Initiate receives this transform; the confetti sits high at Y
            // 10, and the shine gets no offset here.
            coinsParticle.transform.localPosition = new Vector3(0, -2f, 0);
            GameObject energyPartile = Instantiate(CommonAssetController.ME.GetAsset<GameObject>("energy_explosion"));
            energyParticle = energyPartile.AddComponent<ZalrotorParticle>().
                Initiate(transform, 121);
            energyParticle.transform.localPosition = new Vector3(0, -2f, 0);
            // Only the energy effect gets the extra shader setup.
            GameObjectUtils.AddShadersToObject(energyPartile.transform, true); 

            GameObject confetiPartile = (GameObject)Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("confeti_stars"));
            confetiParticle = confetiPartile.AddComponent<ZalrotorParticle>().
                Initiate(transform, 120);
            confetiParticle.transform.localPosition = new Vector3(0, 10, 0);

            GameObject shine = (GameObject)Instantiate(MonkeyAssetController.ME.GetAsset<GameObject>("shine_xplosion"));
            shineParticle = shine.AddComponent<ZalrotorParticle>().
                Initiate(transform, 120);
        }

        public void reset()
        {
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

        public void PlayDauber() {
            confetiParticle.PlayParticles();
            casee.Open();
            // The marker appears 2.5 seconds after the case starts opening.
            marker.Show(2.5f);
        }

        public void PlayPowerup()
        {
            confetiParticle.PlayParticles();
            shineParticle.PlayParticles();
        }

        public void PlayChips() {
            confetiParticle.PlayParticles();
            coinsParticle.PlayParticles();
        }

        public void PlayEnergy() {
            confetiParticle.PlayParticles();
            energyParticle.PlayParticles(false,0.5f);
        }

        public void PlayKey()
        {
            confetiParticle.PlayParticles();
            keyy.Show(0f);
        }

        public void PlaySkin() {
            confetiParticle.PlayParticles();
            bag.Open();
        }

        public void PlayGift()
        {
            confetiParticle.PlayParticles();
            gift.Open();
            // The gift reward combines the gift box with both the coin and the energy bursts.
            coinsParticle.PlayParticles(false, 0.5f);
            energyParticle.PlayParticles(false, 1.8f);
        }
    }
}
