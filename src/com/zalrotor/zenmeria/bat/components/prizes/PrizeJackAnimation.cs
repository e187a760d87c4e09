/*
 * Shows the jackpot prize animation. Awake adds an animator with the "Jackpot" controller to this
 * same object, sets shaders, order 35, position, a 180 degree turn and 0.66 scale, then hides it.
 * Play shows it and plays "AnimaPrize", and EndAnima runs 4.5 seconds later to hide it and tell
 * the card through BatView that the pattern animation ended.
 */
namespace com.zalrotor.zenmeria.bat.components.prizes {
	using com.zalrotor.airong.utils.view;
	using com.zalrotor.zenmeria.bat.controllers;
	using com.zalrotor.zenmeria.bat.main;
	using com.zalrotor.zenmeria.components;
	using com.zalrotor.zenmeria.components.prizes;
	using com.zalrotor.domain.ui.d2;
	using UnityEngine;

	public class PrizeJackAnimation : ZENMERIAComponent, PrizeAnimation {
		
		ZalrotorAnimator prize;
        
		
		public void Awake() {
			
			prize = gameObject.AddComponent<ZalrotorAnimator>();
			prize.Initiate( BatAssetController.ME.GetAsset<RuntimeAnimatorController>("Jackpot"));
			
			GameObjectUtils.AddShadersToObject(gameObject.transform, true);
		    GameObjectUtils.SetOrderInLayer(gameObject.transform, 35);
			
			prize.transform.localPosition   = new Vector3(-1.8f, 0.9f, 0f);
			prize.transform.Rotate( new Vector3(0, 180, 0) );
			prize.transform.localScale		= new Vector3(.66f, .66f, .66f);
		    
			prize.Stop();
			prize.gameObject.SetActive( false );
            
		}
		
        
		public void Reset() {
		    CancelInvoke("EndAnima");
			prize.gameObject.SetActive( false );
		}
		
        
		public void Play() {
			prize.gameObject.SetActive( true );
			prize.Play("AnimaPrize");
			Invoke("EndAnima", 4.5f);
		}
		
		
		/// <summary>
		/// Reset cancels the scheduled EndAnima, so calling this early stops it from running a
		/// second time.
		/// </summary>
		public void EndAnima() {
		    Reset();
			BatView.ME.cardd.EndPatternAnima();
		}
        
	}
}
