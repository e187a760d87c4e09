/*
 * Builds and drives the bat game's on-card power-up visuals. Start creates one hidden handler per
 * power-up kind and a hidden shine particle, all parented to this object. SetPowerUp records the
 * type and, for six known types, spawns an icon at the card's last updated slot with shine, sound
 * and tweens, then after 2.5 seconds asks the round controller to call the power-up and shrinks
 * the icon. DispatchPowerUp later routes the controller's current power-up to its handler with
 * OnPowerUpComplete as the callback, and Reset clears mushroom and crystal state and restores the
 * card's power-up spots.
 */
namespace com.zalrotor.zenmeria.bat.components.powerup {
	using com.zalrotor.airong.dp;
	using com.zalrotor.airong.utils;
	using com.zalrotor.zenmeria.bat.components.card;
	using com.zalrotor.zenmeria.bat.controllers;
	using com.zalrotor.zenmeria.bat.engine;
	using com.zalrotor.zenmeria.bat.engine.powerups;
	using com.zalrotor.zenmeria.components.card;
	using com.zalrotor.zenmeria.components.powerup;
	using com.zalrotor.zenmeria.controllers;
	using com.zalrotor.domain.controllers;
	using com.zalrotor.domain.ui.d2;
	using System;
	using UnityEngine;
    using DG.Tweening;
    using Utils = com.zalrotor.airong.utils.view.GameObjectUtils;
    
	
	public class BatPowerUpComp : PowerUpComp {
		
		/// <summary>
		/// Set on every SetPowerUp call, even for a type with no icon. BatRoundController reads it
		/// to tell whether a mushroom power-up is running.
		/// </summary>
		public System.Type		  currentType;
		
		/// <summary>
		/// Each ShowPowerUpIcon call creates a new icon object and overwrites this reference and
		/// mPowerUpGameObject, so they point at the most recent icon.
		/// </summary>
		PowerupIcon mPowerupIcon;
		public PowerUpFlashlight        powerUpFlashlight;
		public PowerUpCrystal           powerUpCrystal;
		public PowerUpMushroom          powerUpMushroom;
		public PowerUpStalactite        powerUpStalactite;
		public PowerUpSlotBall          powerUpSlotBall;
		public PowerupSpiderComp 	    powerUpSpider;
	    
		GameObject              mPowerUpGameObject;
		ZalrotorParticle         mParticlePowerUp;

		
		/// <summary>
		/// The handlers are built first, then the shine particle that ShowPowerUpIcon moves and
		/// plays; the particle starts hidden until an icon is shown.
		/// </summary>
		void Start () {
			createFlashlight();
			createMushroom();
			createStalactite();
			createSpider();
			createSlotBall();
			createCrystal();
			
			GameObject ugo = Instantiate<GameObject>(BatAssetController.ME.GetAsset<GameObject>("particle_shine_powerup"));
			mParticlePowerUp = ugo.AddComponent<ZalrotorParticle>().Initiate( base.transform, 0 );
			// This position is set before parenting, and ShowPowerUpIcon replaces it whenever an
			// icon appears.
			ugo.transform.localPosition = new Vector3(0,0,-1f);
			ugo.transform.localScale = Statics.VECTOR3_ONE;
			ugo.transform.SetParent( base.transform );
			// Order 45 keeps the shine below the handlers, which use order 50.
			Utils.SetOrderInLayer(ugo.transform, 45);
			
			mParticlePowerUp.gameObject.SetActive( false );
		}
		
		    
		void createFlashlight () {
			powerUpFlashlight = Instantiate<GameObject>(BatAssetController.ME.GetAsset<GameObject>("FlashlightPower")).gameObject.AddComponent<PowerUpFlashlight>();
			
			// SetParent keeps the world position, so the local position set next is what places
			// the handler relative to this object.
			powerUpFlashlight.transform.SetParent( base.transform );
			powerUpFlashlight.transform.localPosition = new Vector3(-2.1f, 2.2f, -6f);
			
			Utils.SetOrderInLayer(powerUpFlashlight.transform, 50);
			powerUpFlashlight.gameObject.SetActive( false );
		}
		
		    
		void createMushroom () {
			// Mushroom and spider handlers start as empty children rather than asset instances,
			// and get no sorting order here.
			powerUpMushroom = this.AddGameObject(transform, "PowerUpMushroom", null, "").AddComponent<PowerUpMushroom>();
			powerUpMushroom.gameObject.SetActive( false );
		}
		
		    
		void createStalactite () {
			powerUpStalactite = Instantiate<GameObject>(BatAssetController.ME.GetAsset<GameObject>("StalactitePower")).gameObject.AddComponent<PowerUpStalactite>();
			powerUpStalactite.transform.SetParent( base.transform );
			powerUpStalactite.transform.localPosition = new Vector3(-2.1f, 2.2f, -6f);
			
			Utils.SetOrderInLayer(powerUpStalactite.transform, 50);
			powerUpStalactite.gameObject.SetActive( false );
		}
		
		    
		void createSpider () {
			powerUpSpider = this.AddGameObject(transform, "PowerupSpiderComp", null, "").AddComponent<PowerupSpiderComp>();
			powerUpSpider.gameObject.SetActive( false );
		}
		
		    
		void createSlotBall () {
			powerUpSlotBall = Instantiate<GameObject>(BatAssetController.ME.GetAsset<GameObject>("SlotPower")).gameObject.AddComponent<PowerUpSlotBall>();
			
		    powerUpSlotBall.transform.SetParent( base.transform );
			powerUpSlotBall.transform.localPosition = new Vector3(0, 6, -6);
			
			Utils.SetOrderInLayer(powerUpSlotBall.transform, 50);
			powerUpSlotBall.gameObject.SetActive( false );
		}
		
		    
		void createCrystal () {
			// The crystal gets no sorting order and sits far back at z -30.
			powerUpCrystal = Instantiate<GameObject>(BatAssetController.ME.GetAsset<GameObject>("Crystal")).AddComponent<PowerUpCrystal>();
			powerUpCrystal.transform.SetParent(base.transform);
			powerUpCrystal.transform.localPosition = new Vector3(0, 0, -30f);
			powerUpCrystal.gameObject.SetActive( false );
		}
		
		
        /// <summary>
        /// Each match is an exact type comparison, so subclasses of these types show no icon. Asset
        /// names do not always follow the type names; SlotballPowerUp, for example, loads
        /// "SlotPower".
        /// </summary>
        public override void SetPowerUp(System.Type type) {
			currentType = type;
			
			if(typeof(FlashlightPowerUp) == type)
			   ShowPowerUpIcon("FlashlightPower");
			
			else if(typeof(SpiderPowerUp) == type)
				ShowPowerUpIcon("SpiderPower");
			
			else if(typeof(StalactitePowerUp) == type)
				ShowPowerUpIcon("StalactitePower");
			
			else if(typeof(MushroomPowerUp) == type)
				ShowPowerUpIcon("MushroomPower");
			
			else if(typeof(SlotballPowerUp) == type)
				ShowPowerUpIcon("SlotPower");
			
			else if(typeof(CrystalPowerUp) == type)
				ShowPowerUpIcon("CrystalPower");
		}
		
		
		/// <summary>
		/// The icon comes from the common asset controller, while its sound comes from the bat
		/// asset controller.
		/// </summary>
		void ShowPowerUpIcon(string type) {
			mPowerUpGameObject  = Instantiate<GameObject>(CommonAssetController.ME.GetAsset<GameObject>(type));
			mPowerupIcon        = mPowerUpGameObject.AddComponent<PowerupIcon>();
			mPowerupIcon.mStringPowerup = type;
			mPowerUpGameObject.transform.SetParent(     transform           );
			// The 160 degree start turn and the later 200 degree target make the icon swing 40
			// degrees back and forth.
			mPowerUpGameObject.transform.Rotate(        new Vector3(0,160,0));
			mPowerUpGameObject.transform.localPosition = RealocatePowerup();
			
			// The shine follows the icon's x and y but stays at z -13.
			mParticlePowerUp.transform.localPosition = new Vector3(mPowerUpGameObject.transform.localPosition.x, mPowerUpGameObject.transform.localPosition.y, -13);
			
			mPowerUpGameObject.transform.DOScale(new Vector3(0.25f, 0.25f, 0.25f), .4f);
			
			mParticlePowerUp.gameObject.SetActive(true);
			mParticlePowerUp.PlayParticles(false);
			// The endless yoyo swing starts 0.5 seconds in, after the 0.4 second scale-in has
			// finished.
			mPowerupIcon.gameObject.transform.DORotate(new Vector3(0,200,0), 1.5f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetDelay(.5f);
			ZalrotorSingleton<SoundController>.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("ActivePowerUp"), 1, 0);
			// CallPowerup runs 2.5 seconds after the icon appears, by string name through Invoke.
			Invoke("CallPowerup", 2.5f);
		}

		    
		/// <summary>
		/// Uses the last updated slot's number as an index into the card's powerUpPosition, so the
		/// number must fall within that array.
		/// </summary>
		Vector3 RealocatePowerup() {
			Vector3 vec3 = BatCardd.ME.powerUpPosition[BatCardd.ME.lastSlotUpdated.number];
			return vec3;
		}
		
        
		/// <summary>
		/// Only the latest icon is shrunk, because mPowerUpGameObject holds just the most recent
		/// one.
		/// </summary>
		void CallPowerup() {
			BatRoundController.ME.CallPowerUp();
			if(mPowerUpGameObject != null)
				mPowerUpGameObject.transform.DOScale(Statics.VECTOR3_ZERO, .4f);
		}
		
		
		/// <summary>
		/// Does nothing while the power-up controller disallows a call. Otherwise it sets
		/// onUsingPowerup, which stops BatRoundController.ContinueRound from drawing. Flashlight
		/// dispatches without callPowerUp here; slot ball and crystal call it before their handler,
		/// and spider, stalactite and mushroom call it after.
		/// </summary>
		public override void DispatchPowerUp() {
			if(!BatPowerUpController.ME.canCallPowerUp)
			    return;
			
			BatRoundController.ME.onUsingPowerup = true;
		    
			if(BatPowerUpController.ME.powerup is FlashlightPowerUp) {
				powerUpFlashlight.DispatchPowerUp(OnPowerUpComplete);
			} else if(BatPowerUpController.ME.powerup is SpiderPowerUp) {
				powerUpSpider.DispatchPowerUp(OnPowerUpComplete);
				BatPowerUpController.ME.callPowerUp();            
			} else if(BatPowerUpController.ME.powerup is StalactitePowerUp) {
			    powerUpStalactite.DispatchPowerUp(OnPowerUpComplete);
				BatPowerUpController.ME.callPowerUp();  
			} else if(BatPowerUpController.ME.powerup is MushroomPowerUp) {
			    powerUpMushroom.DispatchPowerUp(OnPowerUpComplete);
				BatPowerUpController.ME.callPowerUp();
			} else if(BatPowerUpController.ME.powerup is SlotballPowerUp) {
				BatPowerUpController.ME.callPowerUp();
			    powerUpSlotBall.DispatchPowerup(OnPowerUpComplete);
			} else if(BatPowerUpController.ME.powerup is CrystalPowerUp) {
				BatPowerUpController.ME.callPowerUp();
				powerUpCrystal.DispatchPowerUp(OnPowerUpComplete);
			}
		}
		
		
	    public override void StandBy () {}
		
		
		/// <summary>
		/// Called from BatRoundController.EndRound; the null-conditional calls skip the mushroom
		/// and crystal handlers when they are not assigned.
		/// </summary>
		public void Reset () {
			powerUpMushroom?.ResetMushrooms();
			powerUpCrystal?.EndCrystal();
			BatCardd.ME.InsertPowerUpSpots();
		}
	}
}
