/*
 * Plays the jackpot prize together with the arrow ink animation, then returns control to the card.
 * Awake creates both animators under their own names, loads their controller assets and sets
 * sorting order 50, and Reset hides the object. Play shows the object, starts both clips and
 * schedules balloons at 3 seconds and completion at 7 seconds. Completion resets and calls the
 * card's EndPatternAnima.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.prizes;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.main;

namespace com.zalrotor.zenmeria.monkey.components.prizes
{
    public class PrizeJackAnimation : ZENMERIAComponent, PrizeAnimation
    {
        private ZalrotorAnimator prize;
        private ZalrotorAnimator ink;

        // Use this for initialization
        public void Awake()
        {
            prize = GameObjectAddComponent<ZalrotorAnimator>("Jackpot");
            prize.Initiate(MonkeyAssetController.ME.GetAsset<UnityEngine.RuntimeAnimatorController>("PrizeJackpot"));
            prize.transform.SetOrderInLayer(50);

            ink = GameObjectAddComponent<ZalrotorAnimator>("InksArrow");
            ink.Initiate(MonkeyAssetController.ME.GetAsset<UnityEngine.RuntimeAnimatorController>("InksArrow"));
            ink.transform.SetOrderInLayer(50);

            Reset();
        }

        /// <summary>
        /// Cancelling both timed calls here keeps an earlier Play from firing them after a reset;
        /// then it stops both clips and hides the object.
        /// </summary>
        public void Reset()
        {
            CancelInvoke("CompleteAnima");
            CancelInvoke("DispatchBallons");

            prize.Stop();
            ink.Stop();
            gameObject.SetActive(false);
        }

        public void Play()
        {
            gameObject.SetActive(true);
            prize.Play("PrizeJack");
            ink.Play("InksArrow");

            Invoke("CompleteAnima", 7);
            Invoke("DispatchBallons", 3);
        }

        private void CompleteAnima()
        {
            Reset();
            MonkeyView.ME.cardd.EndPatternAnima();
        }

        private void DispatchBallons()
        {
            MonkeyView.ME.cardd.DispatchBalloons();
        }

        /// <summary>
        /// Finishes immediately. Completion resets, which cancels the pending calls, and then
        /// balloons are dispatched directly.
        /// </summary>
        public void EndAnima()
        {
            CompleteAnima();
            DispatchBallons();
        }
    }
}
