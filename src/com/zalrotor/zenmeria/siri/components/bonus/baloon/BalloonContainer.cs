/*
 * Runs a wave of balloons that share a coin amount, pays each balloon's share when it is
 * collected, and clears leftover balloons. CreateWave first clears the previous wave, then creates
 * each balloon from a prefab, places it at random below the view, starts it and gives it a share
 * from Splitter.split. CollectBalloon is each balloon's callback: it pays the share, plays the
 * pop, and then DestroyCurrentBaloon swaps the balloon for a particle burst that is removed after
 * three seconds. KillAllBalloons silences any remaining balloons and turns each into a chip flying
 * to the HUD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.siri.components.bonus.coin;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.bonus.baloon
{
    public class BalloonContainer : ZENMERIAComponent
    {
        /// <summary>
        /// Maps pattern groups to numbers, for example 1 for BINGO and 10 for JACKPOT. It is
        /// static, so each container's Awake replaces the same shared map.
        /// </summary>
        public static Dictionary<PatternGroup, int> wavesGroup { get; private set; }

        private List<BalloonBonus> baloonList;

        public void Awake()
        {
            BalloonContainer.wavesGroup = new Dictionary<PatternGroup, int>
            {
                {SiriPatternGroups.BINGO, 1},
                {SiriPatternGroups.CROSS, 5},
                {SiriPatternGroups.EX, 5},
                {SiriPatternGroups.BOX, 5},
                {SiriPatternGroups.JACKPOT, 10}
            };
        }

        public void CreateWave(int coins, int balloons)
        {
            // Old balloons are cleared first so they cannot pay into the new round.
            KillAllBalloons();
            GameObject ballonPrefab = SiriAssetController.ME.GetAsset<GameObject>("BalloonCoin");

            // s[i] is read for every i below balloons, so the split must return at least that many
            // entries.
            int[] s = Splitter.split(coins, balloons);
            baloonList = new List<BalloonBonus>();

            for (int i = 0; i < balloons; i++)
            {
                GameObject newBallon = UnityEngine.Object.Instantiate(ballonPrefab);
                BalloonBonus newBallonSc = newBallon.AddComponent<BalloonBonus>();

                newBallon.transform.SetParent(transform);

                float scale = RandomUtils.generateRandomInRange(0.8f, 1f);

                RectTransform rectTransform = newBallon.GetComponent<RectTransform>();
                rectTransform.localScale = new UnityEngine.Vector3(x: scale, y: scale, z: scale);
                // Balloons start at x between -230 and 230 and y between -900 and -800, well below
                // the 470 they rise toward.
                rectTransform.anchoredPosition3D = new Vector3(x: RandomUtils.generateRandomInRange(-230f, 230f),
                                                               y: RandomUtils.generateRandomInRange(-800f, -900f));

                newBallonSc.Animate();
                // Assigning the callback after Animate still works, because it is only invoked by
                // a tap or at the end of the delayed rise.
                newBallonSc.callBack = this.CollectBalloon;

                newBallonSc.coins = s[i];

                baloonList.Add(newBallonSc);
            }
        }

        /// <summary>
        /// Only positive shares are paid, but zero-coin balloons still pop and play the sound. The
        /// balloon is destroyed only once the pop animation ends.
        /// </summary>
        public void CollectBalloon(BalloonBonus current)
        {
            if (current != null && current.coins > 0)
            {
                ZENMERIAHudServices.ME.collectTransientPayout(0, current.coins);
            }

            current.baloonAnimation.Play();
            current.baloonAnimation.OnCompleteAnimation(() => DestroyCurrentBaloon(current));
            
            ZalrotorSingleton<com.zalrotor.domain.controllers.SoundController>.ME.PlayFx(
                CommonAssetController.ME.GetAsset<AudioClip>("pop_balao_v3"));
        }

        public void DestroyCurrentBaloon(BalloonBonus balloon)
        {
            // The burst is built from the chip_balloon asset; 50 is passed to Initiate.
            GameObject partcileObject = this.AddGameObject(transform, "chip_balloon", CommonAssetController.ME, "chip_balloon");
            ZalrotorParticle particle = partcileObject.AddComponent<ZalrotorParticle>()
                                                                .Initiate(transform, 50);

            // The burst copies the balloon's local position so it appears where the balloon was.
            particle.transform.localPosition = new Vector3(x: balloon.transform.localPosition.x,
                                                           y: balloon.transform.localPosition.y,
                                                           z: balloon.transform.localPosition.z);

            particle.PlayParticles(false);


            if(balloon != null)
                UnityEngine.Object.Destroy(balloon.gameObject);

            // Removing the balloon from the list keeps KillAllBalloons from working on a destroyed
            // balloon.
            baloonList.Remove(balloon);

            StartCoroutine(RemoveBalloonParticle(particle, 3f));
        }

        private IEnumerator RemoveBalloonParticle(ZalrotorParticle particle, float delay)
        {
            yield return new WaitForSeconds(delay);
            UnityEngine.Object.Destroy(particle.gameObject);
        }

        /// <summary>
        /// Balloons without an animation are skipped. The list is not cleared here; CreateWave
        /// replaces it right after calling this.
        /// </summary>
        public void KillAllBalloons()
        {
            if (this.baloonList != null)
            {
                foreach (var balloon in this.baloonList)
                {
                    if (balloon.baloonAnimation != null)
                    {
                        DG.Tweening.DOTween.Kill(balloon.transform); // its rise ends here, or it would be collected after the round's payout is gone
                        // A no-op callback means a tap or the end of the rise during the pop pays
                        // nothing a second time.
                        balloon.callBack = delegate { };
                        balloon.baloonAnimation.Play();
                        balloon.baloonAnimation.OnCompleteAnimation(() =>
                            {
                                var chipGo = UnityEngine.Object.Instantiate(CommonAssetController.ME.GetAsset<GameObject>("Chip_ingame"));
                                var chip = chipGo.AddComponent<BigCoin>();
                                // The chip takes the balloon's world x and y, with z set to -11.
                                chip.transform.localPosition = new Vector3(x: balloon.transform.position.x,
                                                                 y: balloon.transform.position.y,
                                                                 z: -11f);
                    
                                chip.AnimateToHud();

                                if (balloon != null)
                                    UnityEngine.Object.Destroy(balloon.gameObject);
                            });
                    }
                }
            }
        }
    }
}
