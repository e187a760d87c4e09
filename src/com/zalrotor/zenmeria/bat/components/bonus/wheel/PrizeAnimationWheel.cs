/*
 * Gathers the prize reveal effects for the bonus wheel: five animation components added to this
 * object and four particle systems parented under it. Each Play method starts the confetti plus
 * the effects for one prize type, some of them staggered by delays. reset returns every part to a
 * hidden, stopped state so another prize can be shown. The added components run their own Awake
 * when added to an active object, building their models before any Play call.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.main;
using DG.Tweening;
using UnityEngine;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.bat.components.bonus.wheel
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

        public void Awake()
        {
            this.marker = this.gameObject.AddComponent<MarkerAnimation>();    
            this.keyy = this.gameObject.AddComponent<KeyAnimation>(); 
            this.bag = this.gameObject.AddComponent<BagAnimation>(); 
            this.casee = this.gameObject.AddComponent<CaseAnimation>(); 
            this.gift = this.gameObject.AddComponent<GiftAnimation>(); 

            GameObject coins = GameObject.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("chip_explosion"));
            coinsParticle = coins.AddComponent<ZalrotorParticle>().Initiate(this.transform, 120);
            // The coin and energy bursts sit 2 units below this object's origin and the confetti
            // 10 above. The shine keeps whatever position Initiate leaves it at.
            coinsParticle.transform.localPosition = new Vector3(0, -2, 0);

            GameObject energy = GameObject.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("energy_explosion"));
            energyParticle = energy.AddComponent<ZalrotorParticle>().Initiate(this.transform, 121);
            energyParticle.transform.localPosition  = new Vector3(0, -2, 0);
             // Only the energy burst gets the shader pass here.
             GameObjectUtils.AddShadersToObject(energy.transform, true);


            GameObject confeti = GameObject.Instantiate(BatAssetController.ME.GetAsset<GameObject>("confeti_cave"));
            confetiParticle = confeti.AddComponent<ZalrotorParticle>().Initiate(this.transform, 120);
            confetiParticle.transform.localPosition = new Vector3(0, 10, 0);

            GameObject shine = GameObject.Instantiate(BatAssetController.ME.GetAsset<GameObject>("shine_xplosion"));
            shineParticle = shine.AddComponent<ZalrotorParticle>().Initiate(this.transform, 120);

        }


        public void reset()
        {
            // reset calls into every part, so it needs Awake to have filled all nine fields.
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

        public void PlayDauber()
        {
            confetiParticle.PlayParticles(false);
            casee.Open();
            // The marker appears 2.5 s after the case starts opening.
            marker.Show(2.5f);
        }

        public void PlayPowerup()
        {
            confetiParticle.PlayParticles(false);
            // No model is shown here, only confetti and shine.
            shineParticle.PlayParticles(false);
        }

        public void PlayChips()
        {
            confetiParticle.PlayParticles(false);
            coinsParticle.PlayParticles(false);
        }

        public void PlayEnergy()
        {
            confetiParticle.PlayParticles(false);
            // Energy starts 0.5 s after the confetti.
            energyParticle.PlayParticles(false, 0.5f);
        }

        public void PlayKey()
        {
            confetiParticle.PlayParticles(false, 0f);
            keyy.Show(0f);
        }

        public void PlaySkin()
        {
            confetiParticle.PlayParticles(false, 0f);
            bag.Open();
        }
    
        public void PlayGift()
        {
            confetiParticle.PlayParticles(false, 0f);
            gift.Open();
            // The gift reveal is staggered: confetti and box at once, coins at 0.5 s, energy at
            // 1.8 s.
            coinsParticle.PlayParticles(false, 0.5f);
            energyParticle.PlayParticles(false, 1.8f);
        }



    }

}
