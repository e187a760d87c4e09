/*
 * Plays a prize animation on this object for three seconds, then tells SiriView.ME.cardd to end
 * its pattern animation. Awake creates and places the animator, then calls Reset so it starts out
 * hidden. Play shows the animator and schedules EndAnima by name. EndAnima hides it again before
 * making the callback.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.prizes;
using com.zalrotor.zenmeria.siri.main;
using com.zalrotor.zenmeria.siri.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.components.prizes
{
    public class PrizeCrossAnimation : ZENMERIAComponent, PrizeAnimation
    {
        private ZalrotorAnimator prize;

        public void Awake()
        {
            prize = gameObject.AddComponent<ZalrotorAnimator>();
            prize.Initiate(SiriAssetController.ME.GetAsset<RuntimeAnimatorController>("PrizeCrossAnimaController"), null);

            GameObjectUtils.AddShadersToObject(gameObject.transform, true);
            GameObjectUtils.SetOrderInLayer(gameObject.transform, 35);

            prize.transform.localPosition = new Vector3(-1.8f, 0.9f, 0.0f);
            prize.transform.Rotate(new Vector3(0, 180, 0));
            prize.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);

            Reset();
        }

        public void Reset()
        {
            // Cancelling first means an early Reset drops the pending EndAnima, so EndPatternAnima
            // is not called for that Play.
            CancelInvoke("EndAnima");
            prize.Stop();
            prize.gameObject.SetActive(false);
        }

        public void Play()
        {
            prize.gameObject.SetActive(true);
            
            prize.Play("AnimaPrize", null);

            // Play does not cancel an earlier pending call, so a second Play within three seconds
            // schedules a second EndAnima.
            Invoke("EndAnima", 3);
        }

        public void EndAnima()
        {
            Reset();

            SiriView.ME.cardd.EndPatternAnima();
        }
    }
}
