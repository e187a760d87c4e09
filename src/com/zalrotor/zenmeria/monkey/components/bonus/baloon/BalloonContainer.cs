/*
 * Spawns and tracks a wave of coin balloons under this transform and pays out their coins when
 * they are collected. CreateWave first clears any earlier wave, splits the coin total across new
 * balloons placed low in the view, and hands CollectBalloon to each balloon as its callback.
 * Collecting a balloon pays its coins and plays the pop. DestroyCurrentBaloon then replaces the
 * balloon with a short-lived burst of chips. KillAllBalloons pops every balloon without paying
 * through the callback and sends a coin toward the HUD instead.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.components;
using UnityEngine;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.engine;
using System.Collections;
using com.zalrotor.zenmeria.monkey.components.bonus.coin;

namespace com.zalrotor.zenmeria.monkey.components.bonus.baloon
{
    public class BalloonContainer : ZENMERIAComponent
    {
        /// <summary>
        /// Maps five pattern groups to the numbers set in Awake. Because it is static, each
        /// container's Awake rebuilds it, and all containers share it.
        /// </summary>
        public static Dictionary<PatternGroup, int> wavesGroup { get; private set; }

        // Use this for initialization
        public void Awake()
        {
            wavesGroup = new Dictionary<PatternGroup, int>();
            wavesGroup.Add(MonkeyPatternGroups.BINGO, 1);
            wavesGroup.Add(MonkeyPatternGroups.FUJI, 5);
            wavesGroup.Add(MonkeyPatternGroups.YING_YANG, 5);
            wavesGroup.Add(MonkeyPatternGroups.MONKEY, 5);
            wavesGroup.Add(MonkeyPatternGroups.JACKPOT, 10);
        }

        List<BalloonBonus> baloonList;

        public void CreateWave(int coins, int balloons)
        {
            KillAllBalloons();
            GameObject baloonGO = MonkeyAssetController.ME.GetAsset<GameObject>("BalloonCoin");

            // The result is indexed by balloon number below, so it must hold at least balloons
            // entries.
            int[] coinsPerBalloon = Splitter.split(coins, balloons);

            baloonList = new List<BalloonBonus>();
            for (int i = 0; i < balloons; i++)
            {
                GameObject b = GameObject.Instantiate(baloonGO);
                // Adding the component runs its Awake, which picks the clip and the random rise
                // values.
                BalloonBonus bb = b.AddComponent<BalloonBonus>();
                b.transform.SetParent(this.transform);

                float scale = RandomUtils.generateRandomInRange(0.8f, 1f);
                RectTransform rt = b.GetComponent<RectTransform>();
                rt.localScale = new Vector3(scale,scale,scale);
                // A random x from -230 to 230 and a y from -800 to -900 start each balloon low, so
                // Animate can lift it.
                rt.anchoredPosition3D = new Vector3(RandomUtils.generateRandomInRange(-230, 230), RandomUtils.generateRandomInRange(-800, -900));
                bb.Animate();
                // This is set straight after Animate, before any frame can run the tap or rise-end
                // handlers that invoke it.
                bb.callBack = CollectBalloon;
                bb.coins = coinsPerBalloon[i];
                
                baloonList.Add(bb);
            }

        }

        public void CollectBalloon(BalloonBonus current)
        {
            if (current != null)
            {
                // A balloon that the split gave zero coins still pops but pays nothing.
                if (current.coins > 0)
                {
                    ZENMERIAHudServices.ME.collectTransientPayout(0, current.coins);
	            }

                current.baloonAnimation.Play();
                current.baloonAnimation.OnCompleteAnimation(() => DestroyCurrentBaloon(current));
            }
            // The pop sound plays even when no balloon is passed.
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("pop_balao_v3"));
        }

        public void DestroyCurrentBaloon(BalloonBonus balloon)
        {
            // The chip burst is parented to the container rather than the balloon, so it survives
            // the balloon's destruction. It is placed at the balloon's last local position.
            ZalrotorParticle particleCard = AddGameObject(transform, "chip_balloon", CommonAssetController.ME, "chip_balloon").AddComponent<ZalrotorParticle>().Initiate(this.transform, 50);
			particleCard.transform.localPosition = new Vector3(balloon.transform.localPosition.x,balloon.transform.localPosition.y,balloon.transform.localPosition.z);
            particleCard.PlayParticles(false);

            if (balloon != null)
            {
                GameObject.Destroy(balloon.gameObject);
            }
            baloonList.Remove(balloon);

            // The coroutine runs on this container and removes the burst three seconds later.
            StartCoroutine(RemoveBalloonParticle(particleCard, 3f));
        }

        IEnumerator RemoveBalloonParticle(ZalrotorParticle particle, float delay)
        {
            yield return new WaitForSeconds(delay);
            GameObject.Destroy(particle.gameObject);
        }

        public void KillAllBalloons()
        {
            if (baloonList != null)
            {
                foreach (BalloonBonus b in baloonList)
                {
                    if (b.baloonAnimation != null)
                    {
                        DG.Tweening.DOTween.Kill(b.transform); // its rise ends here, or it would be collected after the round's payout is gone
                        // With a no-op callback, a later tap or rise end reaches no payout.
                        b.callBack = delegate { };
                        b.baloonAnimation.Play();
                        b.baloonAnimation.OnCompleteAnimation(()=> 
                        {
                            GameObject go = GameObject.Instantiate<GameObject>(CommonAssetController.ME.GetAsset<GameObject>("Chip_ingame"));
                            BigCoin bigCoin = go.AddComponent<BigCoin>();
                            // The coin starts at the balloon's world x and y, with z fixed at -11.
                            bigCoin.transform.localPosition = new Vector3(b.transform.position.x,b.transform.position.y,-11);
                            bigCoin.AnimateToHud();

                            if (b != null)
                            {
                                GameObject.Destroy(b.gameObject);
                            }
                        });
                    }
                }
            }
        }
    }
}
