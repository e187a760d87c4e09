/*
 * Plays the corner pattern prize animation. Awake adds an animator with the "CornerBingo"
 * controller and hides it through Reset. Play shows it, dispatches balloons after 1 second and
 * completes after 3 seconds, hiding it and telling the card the pattern animation ended. Reset
 * cancels both pending calls.
 */
namespace com.zalrotor.zenmeria.bat.components.prizes {
	using com.zalrotor.airong.utils.view;
    using com.zalrotor.zenmeria.bat.components.card;
	using com.zalrotor.zenmeria.bat.controllers;
	using com.zalrotor.zenmeria.components;
	using com.zalrotor.zenmeria.components.prizes;
	using com.zalrotor.domain.ui.d2;
	using UnityEngine;

	public class PrizeCornersAnimation : ZENMERIAComponent, PrizeAnimation {
		
		private ZalrotorAnimator prize;
		
		
		public void Awake() {
			prize = gameObject.AddComponent<ZalrotorAnimator>();
			
			prize.Initiate( BatAssetController.ME.GetAsset<RuntimeAnimatorController>("CornerBingo") );
			GameObjectUtils.SetOrderInLayer(prize.transform, 50);
			Reset();
		}
		
        
		public void Reset() {
            
		    CancelInvoke("CompleteAnima");
		    CancelInvoke("DispatchBallons");

		    prize.Stop();
			gameObject.SetActive(false);
            
		}
		
		
		public void Play() {
			
            gameObject.SetActive(true);
			prize.Play("CornerBingo");
			Invoke("CompleteAnima", 3f);
			Invoke("DispatchBallons", 1f);
		    
		}
		
		
		void CompleteAnima() {
			Reset();
			BatCardd.ME.EndPatternAnima();
		}
		
		
		void DispatchBallons() {
			BatCardd.ME.DispatchBalloons();
		}
		
		
		/// <summary>
		/// Finishes at once: Reset inside CompleteAnima cancels pending calls before the balloons
		/// are dispatched directly.
		/// </summary>
		public void EndAnima() {
			CompleteAnima();
			DispatchBallons();
		}
		
	}
}
