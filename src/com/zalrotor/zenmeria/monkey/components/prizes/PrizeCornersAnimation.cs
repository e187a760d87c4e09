/*
 * Shows the corner prize animation once and then hands control back to the card. Awake adds and
 * configures the animator, and Reset leaves the object hidden. Play shows the object, starts the
 * clip and schedules balloon dispatch at 1 second and completion at 3 seconds.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.components.prizes;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.main;

namespace com.zalrotor.zenmeria.monkey.components.prizes
{
	public class PrizeCornersAnimation : ZENMERIAComponent, PrizeAnimation
	{
        private ZalrotorAnimator prize;

        // Use this for initialization
        public void Awake()
        {
            prize = gameObject.AddComponent<ZalrotorAnimator>();
            prize.Initiate(MonkeyAssetController.ME.GetAsset<UnityEngine.RuntimeAnimatorController>("CornerBingo"));
            prize.transform.SetOrderInLayer(50);

            Reset();
        }

        /// <summary>
        /// Cancels both pending timed calls so that a stopped or restarted run cannot fire them
        /// later, then stops the clip and hides the object.
        /// </summary>
        public void Reset()
        {
            CancelInvoke("CompleteAnima");
            CancelInvoke("DispatchBallons");

            prize.Stop();
            gameObject.SetActive(false);
        }

        public void Play()
        {
            gameObject.SetActive(true);
            prize.Play("CornerBingo");

            Invoke("CompleteAnima", 3);
            Invoke("DispatchBallons", 1);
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
        /// Ends at once. CompleteAnima resets, which cancels the scheduled calls, and tells the
        /// card the pattern animation ended; balloons are then dispatched directly.
        /// </summary>
        public void EndAnima()
        {
            CompleteAnima();
            DispatchBallons();
        }
    }
}
