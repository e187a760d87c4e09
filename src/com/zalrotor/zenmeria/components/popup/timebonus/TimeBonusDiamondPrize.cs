/*
 * Plays the big-prize reveal for a pot bonus: a diamond and a ribbon grow from zero, three stars
 * fly into place, and then everything shrinks away again. Awake caches the prefab's original
 * scales and hides all parts. ShowBonus runs a single DOTween sequence and ends by calling
 * HideBonus. The screen controller creates one instance per screen and starts ShowBonus when a pot
 * slot has finished charging.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.controllers;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.popup.timebonus
{
    public class TimeBonusDiamondPrize : ZENMERIAComponent
    {
        private Transform diamond;
        private Transform ribbon;
        private Transform starM;
        private Transform starL;
        private Transform starR;

        /// <summary>
        /// Original x scales from the prefab. ShowBonus grows the parts from zero back to these
        /// values, and the same value is used on all axes.
        /// </summary>
        private float diamondPrizeScale;
        private float ribbonPrizeScale;

        void Awake()
        {
            diamond = transform.Find("diamondHolder");
            ribbon = transform.Find("ribbon");
            starM = transform.Find("star_timebonus_M");
            starL = transform.Find("star_timebonus_L");
            starR = transform.Find("star_timebonus_R");
            diamondPrizeScale = diamond.localScale.x;
            ribbonPrizeScale = ribbon.localScale.x;

            diamond.AddShadersToObject(true);
            ribbon.AddShadersToObject(true);
            diamond.gameObject.SetActive(false);
            ribbon.gameObject.SetActive(false);

            starM.AddShadersToObject(true);
            starL.AddShadersToObject(true);
            starR.AddShadersToObject(true);
            starM.gameObject.SetActive(false);
            starL.gameObject.SetActive(false);
            starR.gameObject.SetActive(false);
        }

        /// <summary>
        /// The burst particle system is looked up on each call, not cached. The diamond and ribbon
        /// are set to zero scale before activation so they appear to grow from nothing.
        /// </summary>
        public void ShowBonus()
        {
            ParticleSystem burst = transform.Find("blue_shine_burst").GetComponent<ParticleSystem>();
            burst.transform.AddShadersToObject(true);
            diamond.transform.localScale = Statics.VECTOR3_ZERO;
            ribbon.transform.localScale = Statics.VECTOR3_ZERO;

            diamond.gameObject.SetActive(true);
            ribbon.gameObject.SetActive(true);
            burst.gameObject.SetActive(true);
            burst.Play();
            SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("big_bonus"));

            // Steps run one after another unless they are joined: the diamond grows with an
            // overshoot, its inner model starts a 40-second endless spin, and the ribbon grows as
            // part of the same step. Each star then moves for 0.5 s in turn, the burst turns off,
            // and after a 1.5 s pause the reveal hides itself.
            DOTween.Sequence()
                .Append(diamond.transform.DOScale(diamondPrizeScale, 0.5f).SetEase(Ease.OutBack))
                .AppendCallback(delegate
                {
                    diamond.transform.Find("diamond").DOLocalRotate(new Vector3(0, 360, 0), 40, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
                })
                .Join(ribbon.DOScale(ribbonPrizeScale, 0.5f))
                .AppendCallback(delegate
                {
                    starL.gameObject.SetActive(true);
                    starM.gameObject.SetActive(true);
                    starR.gameObject.SetActive(true);
                })
                .Append(starL.DOLocalMove(new Vector3(-0.76f, 3.48f, 0.96f), 0.5f))
                .Append(starM.DOLocalMove(new Vector3(0.4f, 3.59f, 0.96f), 0.5f))
                .Append(starR.DOLocalMove(new Vector3(1.3f, 3.2f, 0.96f), 0.5f))
                .AppendCallback(delegate
                {
                    burst.gameObject.SetActive(false);
                })
                .AppendInterval(1.5f)
                .AppendCallback(() => HideBonus());
        }

        /// <summary>
        /// Stops the star trails, then shrinks all parts to zero together. The durations differ
        /// (stars 0.5 s, diamond 0.3 s, ribbon 0.1 s), so the ribbon vanishes first. The objects
        /// stay active, only at zero scale.
        /// </summary>
        public void HideBonus()
        {
            starL.transform.Find("star_trail").GetComponent<ParticleSystem>().Stop();
            starM.transform.Find("star_trail").GetComponent<ParticleSystem>().Stop();
            starR.transform.Find("star_trail").GetComponent<ParticleSystem>().Stop();
            DOTween.Sequence()
                .Append(starL.DOScale(0, 0.5f))
                .Join(starM.DOScale(0, 0.5f))
                .Join(starR.DOScale(0, 0.5f))
                .Join(diamond.transform.DOScale(0, 0.3f))
                .Join(ribbon.DOScale(0, 0.1f));
        }
    }
}
