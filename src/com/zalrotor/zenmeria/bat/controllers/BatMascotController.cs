/*
 * Drives the bat mascot's alert and tap behaviour. Initiate must run first: it spawns the alert
 * under the mascot, stores the alert and mascot, and makes a tap open the skin screen. ShowAlert
 * shows the alert after 0.3 seconds and rebinds the mascot button to an action for that alert
 * type. A tap runs the action and hides the alert, except a bonus alert while on the skin screen
 * or in a game. Skin screen changes happen only outside a game and outside a screen transition.
 */
namespace com.zalrotor.zenmeria.bat.controllers {
	using com.zalrotor.zenmeria.bat.components.mascot;
	using com.zalrotor.zenmeria.bat.main;
    using com.zalrotor.airong.error;
	using com.zalrotor.airong.utils;
	using com.zalrotor.airong.utils.view;
	using com.zalrotor.domain.controllers;
	using com.zalrotor.domain.navigation;
	using com.zalrotor.zenmeria.components.mascots;
	using com.zalrotor.zenmeria.components.mascots.alert;
	using com.zalrotor.zenmeria.domain.level;
	using com.zalrotor.zenmeria.domain.navigation;
	using com.zalrotor.zenmeria.domain.settings;
	using com.zalrotor.zenmeria.helper;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.Events;
    using com.zalrotor.zenmeria.controllers;
    using Utils = com.zalrotor.airong.utils.Utils;

    public class BatMascotController : MascotController<BatMascotController, BatMascot, BatMascotAlert, BatView, BatAssetController> {
		
		const bool LOG = false;
		
        /// <summary>
        /// Set by SkinEvent and cleared by SkinBackEvent; HideAndAction reads it to ignore bonus
        /// taps on the skin screen.
        /// </summary>
        private  bool		inSkinScreen;
		private  bool		inBonusScreen;
		private  Quaternion originalMascotRotation;
        
		
		override protected BatAssetController assetController	=> BatAssetController.ME;
        
		
		public void Initiate(BatMascot mascot) {
		    
			GameObject alertUGO = Instantiate<GameObject>(BatAssetController.ME.GetAsset<GameObject>("BatAlert"));
			alertUGO.transform.SetParent(  mascot.transform  );
			GameObjectUtils.SetOrderInLayer(alertUGO.transform, 45);
			// Places the alert beside the mascot, scaled to 1.2 times its normal size.
			alertUGO.transform.localPosition = new Vector3(-6.5f, 6f, 0f);
			alertUGO.transform.localScale    = Statics.VECTOR3_ONE * 1.2f;
			alertUGO.transform.Rotate( Statics.VECTOR3_ZERO );
			GameObjectUtils.AddShadersToObject(alertUGO.transform, true);
		    
			alert						 = alertUGO.AddComponent<BatMascotAlert>();
            this.mascot                  = mascot;
            mascot.SetDefaultAction(SkinEvent, mascot.PlayRandomPokeSound);
            
			// Starts with the ALL alert type, before any ShowAlert call changes it.
			currentAlertType = AlertType.ALL;
		    
		}
		
		
		void IdleAnimateMascot() {}
		
        
		public void PlayRandomMarkAnima() {
            mascot.PlayRandomMarkAnima();
		}
        
		
		public void PlayBingo () {}
		
		
		/// <summary>
		/// The delayed show is started before the switch. NO_POWERUP is the only type that hides
		/// itself, after 4 seconds; any type without a case throws.
		/// </summary>
		protected override void ShowAlert (AlertType type) {
            
			StartCoroutine(DelayBatAlert(0.3f));
			
			switch(type) {
				case AlertType.NO_FUNDS:
					SetMascotEvent(()=>NoFundEvent("coins"));
					break;
					
				case AlertType.SKIN:
					SetMascotEvent(SkinEvent);
					break;
					
				case AlertType.BONUS:
					SetMascotEvent(BonusEvent);
					break;
					
				case AlertType.NO_POWERUP:
					SetMascotEvent(()=>NoFundEvent("powers"));
					Invoke("HideAlert", 4);
					break;
			    
				default:
					throw new ZalrotorException("NO ALERT SELECTED TO SHOW");
			}
            
		}
		
		
		public void LipSync(int loops, bool withCalback = false) {}
        
		
		/// <summary>
		/// Removing every earlier event leaves the new callback as the button's only click action.
		/// </summary>
		public override void	SetMascotEvent	(UnityEngine.Events.UnityAction callback) {
            
			mascot.button.RemoveAllEvents();
			mascot.button.AddClickEvent(()=>HideAndAction(callback));
			mascot.button.Enable(true, 0.8f);
            
		}
		
        
		void HideAndAction(UnityAction callback) {
            
			// A bonus tap is ignored on the skin screen or in a game, so the alert stays up and
			// the callback does not run.
			if((currentAlertType == AlertType.BONUS && inSkinScreen) || (currentAlertType == AlertType.BONUS && InGame))
				return;
		    
			callback?.Invoke();
            
			HideAlert();
		}
		

		IEnumerator DelayBatAlert(float delay) {
			yield return new WaitForSeconds(delay);
			alert.ShowAlert();
		}
		
        
		public void ApplySkin(int skinId) {
			
			mascot.ApplySkin(skinId);
			
			// During a screen transition the skin is applied without the clothes change animation.
			if ( !view.inScreenTransition )
		        mascot.PlayAnima("Clothes_change");
		    
		}
		
        
		public override void RandomAnimaEvent() {}
		
		
		public void playAnima(string animaName) => mascot.PlayAnima(animaName);
		
		
		public override void SkinEvent() {
			if(!InGame && !BatView.ME.inScreenTransition) {
				inSkinScreen = true;
				BatView.ME.TransitionToSkinScreen();
			}
		}
		
		
		/// <summary>
		/// Reapplies the skin saved in settings, rebinds the tap to SkinEvent and hides the alert.
		/// </summary>
		public void SkinBackEvent() {
			if(!InGame && !BatView.ME.inScreenTransition) {
				inSkinScreen = false;
				ApplySkin( SettingsController.ME.skin );
				BatView.ME.OnChooseSkin();
				mascot.PlayAnima("Clothes_out");
				SetMascotEvent(SkinEvent);
                HideAlert();
			}
		}
		
		
		public void OnPowerupClaw() {}
		
		
		public void BonusEvent () {
			inBonusScreen = true;
			LevelController.ME.levelUp();
		}
		
		
		public void endBonusEvent( ) {
			inBonusScreen = false;
		}
		
		
		/// <summary>
		/// The carried flag is true only for "coins", so "powers" and any other text pass false.
		/// </summary>
		public void NoFundEvent( string stats ) => Screens.STORE_SCREEN.trigger( new Carry( new object[] { stats == "coins" } ) );
	}
}
