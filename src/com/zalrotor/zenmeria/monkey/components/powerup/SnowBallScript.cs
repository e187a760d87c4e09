/*
 * Runs a four-target snowball power-up. Awake wraps each target child in a SnowTarget, gives it
 * index 0 to 3 and routes its click back to OnHit. A hit shrinks and hides every other target,
 * reports the chosen index through OnMarkTarget and plays a sound. reset replays the start
 * animation and restores all targets, which is needed because shrinking leaves them at zero scale
 * and inactive.
 */
using System.Collections.Generic;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.monkey.controllers;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.zenmeria.monkey.components.powerup
{
    public class SnowBallComp : ZENMERIAComponent
    {

        /// <summary>
        /// The scale reset gives back to targets after a hit tween shrinks them to zero.
        /// </summary>
        public static readonly Vector3 ORIGINAL_TARGET_SCALE = new Vector3(5.2f, 5.2f, 5.2f);

        private GameObject snowParticleHit;
        private GameObject snowImpact;

        private List<SnowTarget> targets;
        private GameObject container;

        public delegate void OnHitButton(int index);
        /// <summary>
        /// Optional listener for the chosen target index. OnHit checks it for null before calling.
        /// </summary>
        public OnHitButton OnMarkTarget;

        private void Awake()
        {
            container = transform.FindChild("target_snowball_start").gameObject;
            // The list order decides each target's index: target_snowball1 gets 0 and
            // target_snowball4 gets 3.
            targets = new List<SnowTarget>
            {
                container.transform.FindChild("target_snowball1").gameObject.AddComponent<SnowTarget>(),
                container.transform.FindChild("target_snowball2").gameObject.AddComponent<SnowTarget>(),
                container.transform.FindChild("target_snowball3").gameObject.AddComponent<SnowTarget>(),
                container.transform.FindChild("target_snowball4").gameObject.AddComponent<SnowTarget>()
            };

            snowParticleHit = container.transform.FindChild("snow_hit").gameObject;
            snowImpact = container.transform.FindChild("power_snowball").gameObject;

            snowParticleHit.gameObject.SetActive(false);
            snowImpact.gameObject.SetActive(false);

            int i = 0;
            foreach (SnowTarget st in targets)
            {
                // OnHit is assigned after SnowTarget.Awake has already added the button. This
                // still works because the click delegate reads OnHit at click time.
                st.OnHit = OnHit;
                st.Init(i);
                i++;
            }
        }

        private void OnHit(int index)
        {
            foreach (SnowTarget st in targets)
            {
                // The tapped target stays visible while every other one shrinks over 0.5 seconds
                // and is deactivated when its tween completes.
                if (st.index != index) st.transform.DOScale(Statics.VECTOR3_ZERO, 0.5f).OnComplete(() => st.gameObject.SetActive(false));
            }
            if (OnMarkTarget != null) OnMarkTarget(index);

            SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("p_monkey3"), 1, 0);
        }

        public void HideTarget(int index)
        {
            foreach (SnowTarget st in targets)
            {
                // Hides only the target with this index, using the same shrink-then-deactivate
                // tween as a hit.
                if (st.index == index) st.transform.DOScale(Statics.VECTOR3_ZERO, 0.5f).OnComplete(() => st.gameObject.SetActive(false));
            }
        }

        public void reset()
        {
            // Replays the container's "start" animator state before the targets are shown again.
            container.GetComponent<Animator>().Play("start");

            foreach (var t in targets)
            {
                t.gameObject.SetActive(true);
                t.transform.localScale = ORIGINAL_TARGET_SCALE;
                // Fetches the ZalrotorButton that SnowTarget.Awake added, and calls Enable(false)
                // on it as Awake does.
                t.gameObject.GetComponent<ZalrotorButton>().Enable(false);
            }
        }
    }

    public class SnowTarget : ZENMERIAComponent
    {
        public delegate void OnHitButton(int index);

        public int index { get; private set; }
        private ZalrotorButton hit;

        public OnHitButton OnHit;

        private void Awake()
        {
            hit = gameObject.AddComponent<ZalrotorButton>();
            // The button forwards its click as this target's index, so Init must have set the
            // index first.
            hit.AddClickEvent(delegate ()
            {
                if (OnHit != null) OnHit(index);
            });

            hit.Enable(false);
        }

        public void Init(int index)
        {
            this.index = index;
        }
    }
}
