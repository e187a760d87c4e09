/*
 * Builds the Bat game screen and runs its screen changes. Awake finds the scene canvases and
 * objects by name and attaches the Bat components to them. It then hands the ball components to
 * BatBallsController, sets up the mascot, its trigger collider and the end button, and hides the
 * bonus and skin canvases. Skin-screen and wheel-bonus transitions slide the three game canvases
 * and the jumping balls along X with DOTween, and the inScreenTransition flag blocks overlapping
 * slides. The wheel bonus runs as a chain of Invoke delays, and power-up notifications are
 * forwarded to the matching part of powerUpComp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.ui.d2;
using DG.Tweening;
using UnityEngine.UI;
using com.zalrotor.zenmeria.components.balls.ballsjumping;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.airong.error;
using com.zalrotor.zenmeria.domain.settings;
using com.zalrotor.zenmeria.bat.controllers;
using com.zalrotor.airong.utils.view;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.bat.components.mascot;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.components.gamesettings;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.zenmeria.bat.components.bonus.wheel;
using com.zalrotor.zenmeria.bat.components.bonus.transition;
using com.zalrotor.zenmeria.bat.components.bonus.baloon;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.bat.components.balls;
using com.zalrotor.zenmeria.bat.components.balls.d2balls;
using com.zalrotor.zenmeria.bat.components.level;
using com.zalrotor.zenmeria.bat.components.gamesettings;
using com.zalrotor.zenmeria.bat.components.paytable;
using com.zalrotor.zenmeria.bat.components.dauber;
using com.zalrotor.zenmeria.bat.components.powerup;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.debug;
using com.zalrotor.zenmeria.bat.engine;
using com.zalrotor.zenmeria.bat.components.card;
using com.zalrotor.zenmeria.components.paytable;
using com.zalrotor.zenmeria.components.level;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.domain.ui.camera;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.components.mascots.alert;

namespace com.zalrotor.zenmeria.bat.main
{
	/// <summary>
	/// Game view for this mode; other code reaches the instance through the static ME rather than a
	/// scene lookup.
	/// </summary>
	public class BatView : View 
	{
		/// <summary>
		/// Assigned in Awake, so it is null until this component has awoken; a later BatView's
		/// Awake would replace it.
		/// </summary>
		public static BatView ME;
		public Canvas canvasBonus;
		public Canvas canvasTransition;
		Canvas canvasBG;
		Canvas canvasGame;
		Canvas canvasGameMiddle;
		Canvas canvasGameFront;
		Canvas canvasMascotSkin;
		public ZalrotorImage bigBallBorder;
		public BallsJumpingComp ballsjumping;
		public ZalrotorButton buttonEnd;
		public BigBall bigBall;
		public BalloonContainer balloonContainer;
		public BatBallPanel ballPanel;
		public BatRegularBallsPanel regularBallsPanel;
		public BatBallPath ballPath;
		public BatCardd cardd;
		public BatSkinComp skinComp;
		public BatGameSettingsPanel gameSettings;
		public BonusWheelScreenController bonusWheelScreen;
		public BonusWheelTransitionController bonusWheelTransition;
		/// <summary>
		/// Copied in Awake from the mascot's own transform, not from MascotContainer, after the
		/// container is scaled, placed and rotated.
		/// </summary>
		public Vector3 mascotDefLocalPosition;
		public Vector3 mascotDefLocalRotation;
		/// <summary>
		/// Big ball's active state saved by HideAllGameComponents and restored when
		/// ShowGameComponents completes, so a ball that was hidden before the slide stays hidden
		/// after it.
		/// </summary>
		public bool bigBallTransitionState;
		/// <summary>
		/// Kept from LaunchWheelBonus until ShowWheelScreen, which runs about two seconds later
		/// through Invoke and passes it to the wheel screen.
		/// </summary>
		LevelUpSession levelUpSession;

		public BatPaytable paytable;
		public BatLevelBar levelBar;
		public BatDauberPanel dauberPanel;
		public BatMascot mascot;
		public BatInstructions instructionsComp;
		public BatPowerUpComp powerUpComp;
		/// <summary>
		/// True while a skin-screen or game-component slide is running; TransitionToSkinScreen,
		/// OnChooseSkin and ShowSkinScreen return at once while it is set, and tween completion
		/// callbacks clear it.
		/// </summary>
		public bool inScreenTransition;

		/// <summary>
		/// These overrides expose the Bat-specific components to the base View through its general
		/// component types.
		/// </summary>
		public override Paytable getPaytable() { return paytable; }
		public override LevelBar getLevelBar() { return levelBar; }
		public override DauberPanel getDauberPanel() { return dauberPanel; }
		public override Mascot getMascot() { return mascot; }
		public override Instructions getInstructions() { return instructionsComp; }
		public override PowerUpComp getPowerUpComp() { return powerUpComp; }

		/// <summary>
		/// Order matters: the sprite sheets are registered before any GetSprite call below, and
		/// BatBallsController, BatMascotController and BatRoundController are initiated only after
		/// the components they receive exist.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			BatView.ME = this;

			BatAssetController.ME.SetSpriteSheet(
				"batA",
				"batB",
				"batC",
				"batD",
				"batE",
				"batF",
				"batG",
				"batH"
			);

			// The jumping balls get a fixed local position and a uniform scale of 3.75, and the
			// slide methods later move this transform together with the game canvases.
			ballsjumping = GameObjectAddComponent<BallsJumpingComp>("BallsJumping");
			ballsjumping.transform.localPosition = new Vector3(0f, 5.9f, 6f);
			ballsjumping.transform.localScale = new Vector3(3.75f, 3.75f, 3.75f);
			ballsjumping.Initiate(BatAssetController.ME); 

			bigBall = GameObjectAddComponent<BigBall>("BigBall3D");

			// Canvases are found by GameObject name; Back, Middle and Front slide together, Bonus
			// hosts the wheel and MascotSkin hosts the outfit picker.
			canvasBG = GameObjectGetComponent<Canvas>("CanvasBG");
			canvasGame = GameObjectGetComponent<Canvas>("CanvasGameBack");
			canvasGameMiddle = GameObjectGetComponent<Canvas>("CanvasGameMiddle");
			canvasGameFront = GameObjectGetComponent<Canvas>("CanvasGameFront");
			canvasMascotSkin = GameObjectGetComponent<Canvas>("CanvasMascotSkin");
			canvasBonus = GameObjectGetComponent<Canvas>("CanvasBonus");
			canvasTransition = GameObjectGetComponent<Canvas>("CanvasTransition");

			// The Card object under the middle canvas gets its background, a ball-door child
			// sprite and position, then BatCardd, which OnEnergyChange and notifyPowerUpTrigger
			// use to show and hide power-up spots.
			GameObject go = canvasGameMiddle.transform.Find("Card").gameObject;
			setBatSprite(go, "bgcard");
			setBatChildSprite(go, "BallsDoor", "ballbase");
			go.transform.Find("BallsDoor").transform.localPosition = new Vector3(4f, 280f, -2f);

			cardd = go.AddComponent<BatCardd>();

			setCommonChildSprite(canvasBG, "BG", "loader_bat1");
			setCommonChildSprite(canvasBG, "BGheader", "loader_bat2");
			ballPath = TransformChildAddComponent<BatBallPath>(canvasGame, "BallStage");
			levelBar = TransformChildAddComponent<BatLevelBar>(canvasGame, "UserLevel");
			gameSettings = TransformChildAddComponent<BatGameSettingsPanel>(canvasGameMiddle, "GameSettingsPanel");
			//BUTTONS
			playButtonController = AddGameObject(canvasGameMiddle, "PlayButton", CommonAssetController.ME, "PlayButton").AddComponent<PlayButtonController>();
			//REGULAR BALLS
			ballPanel = TransformChildAddComponent<BatBallPanel>(canvasGameMiddle, "BallPanel");
			//PAYTABLE
			paytable = TransformChildAddComponent<BatPaytable>(canvasGameMiddle, "Paytable");
			// Balloons and instructions go on the front canvas, while the regular balls and the
			// big-ball cage stay on the middle one.
			balloonContainer = TransformChildAddComponent<BalloonContainer>(canvasGameFront, "BalloonContainer");
			instructionsComp = TransformChildAddComponent<BatInstructions>(canvasGameFront, "InstructionsContainer");
			regularBallsPanel = TransformChildAddComponent<BatRegularBallsPanel>(canvasGameMiddle, "RegularBalls");
			// The cage image is kept in a field so BatBallsController and OnDauber/OffDauber can
			// toggle it.
			bigBallBorder = setBatChildSprite(canvasGameMiddle, "BigBall", "ballcage");
			//DAUBER 
			dauberPanel = TransformChildAddComponent<BatDauberPanel>(canvasGameMiddle, "DauberPanel");
			powerUpComp = GameObjectAddComponent<BatPowerUpComp>("PowerupComp");
			skinComp = TransformChildAddComponent<BatSkinComp>(canvasMascotSkin, "SkinComp");
			skinComp.Initiate("SkinSlot", "outfit");

			// All six ball-related components must already be created above, since they are passed
			// here as they stand.
			BatBallsController.ME.Initiate(
				ballPath,
				ballPanel,
				regularBallsPanel,
				bigBall,
				bigBallBorder,
				ballsjumping
			);
			// The mascot component is added to the container itself; the skin saved for BatVBB is
			// applied before the mascot's GameObject is parented, zeroed and given order 45.
			Transform mascotContainer = GameObject.Find("MascotContainer").transform;
            mascot = mascotContainer.gameObject.AddComponent<BatMascot>();
			mascot.ApplySkin(SettingsController.ME.retrieveSkin(BatVBB.ME)); 

			mascot.MascotGameObject.transform.SetParent(mascotContainer);
			mascot.MascotGameObject.transform.localPosition = Statics.VECTOR3_ZERO;
			mascot.MascotGameObject.transform.SetOrderInLayer(45);

			buttonEnd = TransformChildAddComponent<ZalrotorButton>(canvasGameFront, "ButtonEnd");
			buttonEnd.SetSprites(CommonAssetController.ME.GetSprite("btend"));
			// The end button ends the round through BatRoundController.
			buttonEnd.AddClickEvent(() => BatRoundController.ME.EndRound());
			
			// The container is scaled to half size and turned 180° around Y; the default pose
			// fields are read afterwards from the mascot's transform.
			mascotContainer.localScale = new Vector3(0.5f,0.5f,0.5f);
			mascotContainer.localPosition = new Vector3(-2.77f,-10.6f,3.42f);
			mascotContainer.localRotation = Quaternion.Euler(6.1f, 180, 356);
			mascotDefLocalPosition = new Vector3(mascot.transform.localPosition.x, mascot.transform.localPosition.y, mascot.transform.localPosition.z);
			mascotDefLocalRotation = mascot.transform.localEulerAngles;

			// Trigger box on the mascot container; ShowSkinScreen moves its center to (-6, 8, 0),
			// and HideSkinScreen sets it to (0, 3, 0) rather than back to this first value.
			BoxCollider bc = mascotContainer.gameObject.AddComponent<BoxCollider>();
			bc.isTrigger = true;
			bc.size = new Vector3 (10, 5, 1);
			bc.center = new Vector3(-0.5f, 3.5f, 0);
			
			// Each game canvas scaler takes its reference resolution and pixels per unit from
			// VariantController, so the game canvases share one layout reference.
			var canvasScalerGameObject = canvasGame.GetComponent<CanvasScaler>();
			canvasScalerGameObject.referenceResolution = VariantController.ME.CanvasScale;
			canvasScalerGameObject.referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

			var canvasScalerGameObjectMiddle = canvasGameMiddle.GetComponent<CanvasScaler>();
			canvasScalerGameObjectMiddle.referenceResolution = VariantController.ME.CanvasScale;
			canvasScalerGameObjectMiddle.referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

			var canvasScalerGameObjectFront = canvasGameFront.GetComponent<CanvasScaler>();
			canvasScalerGameObjectFront.referenceResolution = VariantController.ME.CanvasScale;
			canvasScalerGameObjectFront.referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

			var canvasScalerGameObjectMid = canvasGameMiddle.GetComponent<CanvasScaler>();
			canvasScalerGameObjectMid.referenceResolution = VariantController.ME.CanvasScale;
			canvasScalerGameObjectMid.referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

			// Bonus
			canvasBonus.gameObject.SetActive(false);
			bonusWheelScreen = TransformChildAddComponent<BonusWheelScreenController>(canvasBonus, "BonusWheelScreen");
			
			canvasTransition.enabled = false;
			bonusWheelTransition = TransformChildAddComponent<BonusWheelTransitionController>(canvasTransition, "BonusWheelTransition");

			// Both controllers are initiated only after the mascot and buttons exist, because they
			// receive or act on them.
			BatMascotController.ME.Initiate(mascot);
			BatRoundController.ME.OnInitialize();

			// The same idle clip is restarted by CloseWheelBonusStep2 after the wheel bonus.
			SoundController.ME.FadeChangeMusic(BatAssetController.ME.GetAsset<AudioClip>("TrilhaBatIdle"), 1f, 0.7f, false, true, false);
			
			// The skin canvas stays inactive until ShowSkinScreen.
			canvasMascotSkin.gameObject.SetActive(false);
			ZalrotorCamera.ME.Initiate(GameObject.Find("Main Camera").GetComponent<Camera>());

			// Alerts about power-ups when the player holds none and the level is not filled.
			if(ZENMERIAMainStats.ME.powers == 0 && !LevelController.ME.filled)
			{
				((BatMascotController)BatMascotController.ME).AlertNewItem(AlertType.powerups);
			}

			// When no power-up is available, the HUD power stats are switched at start-up.
			if(((BatPowerUpController)BatPowerUpController.ME).availableCount() == 0)
				ZENMERIAHudServices.ME.changePowerStats(false, true);
		}

		/// <summary>
		/// Creates a new GameObject named BatRoundController carrying the round controller
		/// component.
		/// </summary>
		public override void instantiateRoundController()
		{
			new GameObject("BatRoundController").AddComponent<BatRoundController>();
		}

		/// <summary>
		/// Only the exact, case-sensitive strings "coins" and "powers" map to alerts; any other
		/// value, null included, throws ZalrotorException.
		/// </summary>
		public void MascotInsufficientStats(string currentStats)
		{
			switch (currentStats)
			{
				case "coins":
					BatMascotController.ME.AlertNewItem(AlertType.coins);
					break;
				case "powers":
					BatMascotController.ME.AlertNewItem(AlertType.powerups);
					break;
				default:
					throw new ZalrotorException("UNKNOW ALERT STATS: " + currentStats);
			}
		}
		
		#region SCREEN SKIN
		
		/// <summary>
		/// Registered in ShowSkinScreen as the HUD's custom exit handler; it fires the mascot's
		/// back event, then OnChooseSkin, which does nothing while a slide is running.
		/// </summary>
		public void closeSkinScreen()
		{			
			BatMascotController.ME.SkinBackEvent();			
			OnChooseSkin();
		}

		/// <summary>
		/// HideAllGameComponents neither checks nor sets inScreenTransition, so this guard is what
		/// stops a second call; ShowSkinScreen then sets the flag for the next 1.5 s.
		/// </summary>
		public void TransitionToSkinScreen ()
		{
			if (inScreenTransition) return;
			HideAllGameComponents(2f);
			ShowSkinScreen();
		}

		public void OnChooseSkin ()
		{
			if (inScreenTransition) return;
			HideSkinScreen();
			ShowGameComponents();
		}
		
		/// <summary>
		/// The skin canvas starts at x = 15 and tweens to x = 0 over 1.5 s; only on completion is
		/// the mascot back event set, the flag cleared and the play buttons disabled.
		/// </summary>
		public void ShowSkinScreen ()
		{
			if (inScreenTransition) return;
			inScreenTransition = true;
			canvasMascotSkin.gameObject.SetActive(true);
			canvasMascotSkin.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasMascotSkin.transform.position = new Vector3(15f, 0f, 10f);
			var easeTime = 1.5f;
			mascot.PlayAnima("Clothes_in");
			canvasMascotSkin.transform.DOMoveX(0f, easeTime).OnComplete(() => {
				BatMascotController.ME.SetMascotEvent(BatMascotController.ME.SkinBackEvent);
				inScreenTransition = false;
				playButtonController.DisableButtons();
			});
			// The exit label comes from Dictio in upper case, and closeSkinScreen becomes the HUD
			// exit action until HideSkinScreen removes it.
			skinComp.Reset();
			skinComp.ShowBackground();
			var exit = Dictio.ME.Upper("back");
			ZENMERIAHudServices.ME.SetCustomExitHandler(closeSkinScreen, exit);
			ZENMERIAHudServices.ME.hideEnergyInstructions();
			Transform mascotContainer = GameObject.Find("MascotContainer").transform;
			BoxCollider bc = mascotContainer.gameObject.GetComponent<BoxCollider>();
			bc.center = new Vector3(-6f, 8f, 0f); 
		}

		/// <summary>
		/// Reverse slide to x = 15 over 1.5 s; the canvas is deactivated and the play buttons
		/// re-enabled only when the tween completes. This method has no inScreenTransition guard of
		/// its own.
		/// </summary>
		public void HideSkinScreen()
		{
			float easeTime = 1.5f;
			canvasMascotSkin.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasMascotSkin.transform.DOMoveX(15f, easeTime)
				.OnComplete(() => {
                    canvasMascotSkin.gameObject.SetActive(false);
                    playButtonController.EnableButtons();
				});
			skinComp.HideBackground();
			ZENMERIAHudServices.ME.removeCustomExitHandler();

			Transform mascotContainer = GameObject.Find("MascotContainer").transform;
			BoxCollider bc = mascotContainer.gameObject.GetComponent<BoxCollider>();
			bc.center = new Vector3(0f, 3f, 0f);
		}

		/// <summary>
		/// Removes every spider when at least one is active.
		/// </summary>
		public void finishRound()
		{
			if(powerUpComp.powerUpSpider.activeSpiders > 0) powerUpComp.powerUpSpider.RemoveAllSpiders();
		}

		#endregion
		#region GAME

		/// <summary>
		/// Append starts the first tween and each Join runs alongside it, so all four transforms
		/// reach x = 0 together after easeTime. The callback then returns Back and Middle to
		/// WorldSpace, leaving Front in overlay, restores the saved big-ball state, re-enables the
		/// mascot and clears the flag.
		/// </summary>
		public void ShowGameComponents (float easeTime = 1.5f)
		{
			inScreenTransition = true;
			canvasGame.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasGameMiddle.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasGameFront.renderMode = RenderMode.ScreenSpaceOverlay;
			DG.Tweening.DOTween.Sequence ()
								.Append (canvasGame.transform.DOMoveX (0f, easeTime))
								.Join (canvasGameMiddle.transform.DOMoveX (0f, easeTime))
								.Join (canvasGameFront.transform.DOMoveX (0f, easeTime))
								.Join (ballsjumping.transform.DOMoveX (0f, easeTime))
								.AppendCallback (() => {
									canvasGame.renderMode = RenderMode.WorldSpace;
									canvasGameMiddle.renderMode = RenderMode.WorldSpace;
									canvasGameMiddle.planeDistance = 25f;
									bigBall.gameObject.SetActive(bigBallTransitionState);
									BatMascotController.ME.IsEnabled = true;
									inScreenTransition = false;
								});
		}

		/// <summary>
		/// Slides the same four transforms to x = -30. The big ball's state is saved before it is
		/// deactivated, so a second call while already hidden would save false.
		/// </summary>
		void HideAllGameComponents (float easeTime = 2f)
		{
			canvasGame.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasGameMiddle.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasGameFront.renderMode = RenderMode.ScreenSpaceOverlay;
			BatMascotController.ME.IsEnabled = false;
			canvasGame.transform.DOMoveX (-30f, easeTime);
			canvasGameMiddle.transform.DOMoveX (-30f, easeTime);
			canvasGameFront.transform.DOMoveX (-30f, easeTime);
			ballsjumping.transform.DOMoveX (-30f, easeTime);

			bigBallTransitionState = bigBall.gameObject.activeSelf;
			bigBall.gameObject.SetActive(false);
		}

		/// <summary>
		/// Sets or clears the bit for the CanvasFront layer in the main camera's culling mask; for
		/// layer index 8 that bit is 1 &lt;&lt; 8 = 256.
		/// </summary>
		public void SetCanvasFrontRendering(bool status)
		{			
			if(status) Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("CanvasFront");
			else Camera.main.cullingMask &=  ~(1 << LayerMask.NameToLayer("CanvasFront"));            
		}

		#endregion
		#region XP
		/// <summary>
		/// The bar is filled from LevelController.ME.nextLevelFill.
		/// </summary>
		public void UpdateXp (int xp)
		{		
			levelBar.UpdateBar (LevelController.ME.nextLevelFill);
		}

		#endregion
		#region WHEEL BONUS

		/// <summary>
		/// Resets the bar, blocks the play buttons and stores the session before the coroutine
		/// starts.
		/// </summary>
		public void LaunchWheelBonus(LevelUpSession session)
		{
			levelBar.ResetBar();
			playButtonController.DisableButtons();
			levelUpSession = session;
			StartCoroutine (DoLaunchWheelBonus());
		}

		/// <summary>
		/// Waits for the end of the frame before stopping the interval game and switching the
		/// canvases to overlay. ShowTransitionScreen is called by name two seconds later, so
		/// renaming it breaks the call, and the HUD stays locked until CloseWheelBonusStep2.
		/// </summary>
		IEnumerator DoLaunchWheelBonus ()
		{
			yield return new WaitForEndOfFrame();
			BatRoundController.ME.OnIntervalGame(false);
			canvasBG.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasGame.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasGameMiddle.renderMode = RenderMode.ScreenSpaceOverlay;
			canvasTransition.renderMode = RenderMode.ScreenSpaceOverlay;
			mascot.PlayAnima("Wheel_in");
			Invoke("ShowTransitionScreen", 2f);
			ZENMERIAHudServices.ME.locked = true;
			ZENMERIAHudServices.ME.hideEnergyInstructions();
		}

		/// <summary>
		/// Hides the game components with a zero ease time, then opens the wheel.
		/// </summary>
		void ShowTransitionScreen()
		{
			HideAllGameComponents(0f);
			ShowWheelScreen();
		}

		/// <summary>
		/// Turns off the transition canvas, shows the bonus canvas and starts the wheel with the
		/// stored session; the spin button is enabled two seconds later.
		/// </summary>
		void ShowWheelScreen ()
		{
			canvasTransition.enabled = false;
			canvasBonus.gameObject.SetActive(true);
			bonusWheelScreen.InitBonus(levelUpSession);
			//avoid conflits on next interval
			levelBar.UpdateBar(LevelController.ME.nextLevelFill);
			Invoke ("WheelScreenResetMascot", 2f);
			SoundController.ME.FadeChangeMusic(BatAssetController.ME.GetAsset<AudioClip>("trilha_levelup1"), 1f, 0.7f, false, true, false);
		}

		void WheelScreenResetMascot ()
		{
			bonusWheelScreen.enableSpinButton();
		}

		/// <summary>
		/// Step 1 runs now, step 2 after 1 s, and the play buttons after a further 0.75 s, about
		/// 1.75 s in all.
		/// </summary>
		public void CloseWheelBonus()
		{
			CloseWheelBonusStep1();
			Invoke ("CloseWheelBonusStep2", 1f);
		}

		void CloseWheelBonusStep1()
		{
			mascot.PlayAnima("Wheel_out");
			SoundController.ME.StopMusic();
			SoundController.ME.PlayFx(BatAssetController.ME.GetAsset<AudioClip>("trilha_levelup2"), 1f, 0.0f);
		}

		/// <summary>
		/// Energy instructions need all five conditions: for example, level 2 with 3 powers,
		/// power-ups switchable but disabled, and at least one available; at level 3 they are
		/// skipped.
		/// </summary>
		void CloseWheelBonusStep2()
		{
			PowerUpServices pSrv = ((BatPowerUpController)BatPowerUpController.ME);
			if(pSrv.canSwitchEnableState() && pSrv.enabled == false && pSrv.availableCount() > 0 && LevelController.ME.level <= 2 && ZENMERIAMainStats.ME.powers > 0)
				ZENMERIAHudServices.ME.showEnergyInstructions();

			// After the wheel resets, the game slides back with zero ease time, the bonus canvas
			// hides, the HUD unlocks and the idle music resumes.
			bonusWheelScreen.ResetScreen();
			ShowGameComponents (0f);
			levelBar.UpdateText();
			canvasBonus.gameObject.SetActive(false);			
			BatMascotController.ME.endBonusEvent();
			ZENMERIAHudServices.ME.locked = false;
			SoundController.ME.PlayMusic(BatAssetController.ME.GetAsset<AudioClip>("TrilhaBatIdle"), 0.7f, true , 0f);
			Invoke("InvokeEnablePlayButton", 0.75f);
		}
		
		void InvokeEnablePlayButton()
		{
			playButtonController.EnableButtons();
		}

		#endregion WHEEL BONUS		

		/// <summary>
		/// Uses the static BatCardd.ME rather than the cardd field and passes false to
		/// HidePowerUpSpots.
		/// </summary>
		public void notifyNoMorePowersAvailable()
		{
			BatCardd.ME.HidePowerUpSpots(false);
		}

		#region POWERS
		/// <summary>
		/// Returns without effect while BatGameEngine has a round. Otherwise it rebuilds an empty
		/// spot list before inserting spots, or hides them. It always refreshes the play button,
		/// and resets the machine unless preventReset is true.
		/// </summary>
		public override void OnEnergyChange(bool preventReset = false)
		{
			if(BatGameEngine.ME.round != null) return;
			
			if(((BatPowerUpController)BatPowerUpController.ME).available())
			{
				if(((BatPowerUpController)BatPowerUpController.ME).spots.Count == 0)
					((BatPowerUpController)BatPowerUpController.ME).resetSpots();
				cardd.InsertPowerUpSpots();
			}
			else
			{
				cardd.HidePowerUpSpots(preventReset);
			}
			BatRoundController.ME.UpdatePlayButton();
            if(!preventReset) BatRoundController.ME.ResetMachine();
		}

		/// <summary>
		/// Hides the card spot at the tuple that triggered the power-up.
		/// </summary>
		public override void notifyPowerUpTrigger(object powerup, BingoTuple tuple)
		{
			cardd.HideSpot(tuple);
		}

		/// <summary>
		/// Hides the jumping balls, ball panel, big-ball cage and settings panel; OffDauber shows
		/// the same four again.
		/// </summary>
		public override void OnDauber()
		{
			ballsjumping.gameObject.SetActive(false);
			ballPanel.gameObject.SetActive(false);
			bigBallBorder.gameObject.SetActive(false);
			gameSettings.gameObject.SetActive(false);
		}

		public override void OffDauber()
		{
			ballsjumping.gameObject.SetActive(true);
			ballPanel.gameObject.SetActive(true);
			bigBallBorder.gameObject.SetActive(true);
			gameSettings.gameObject.SetActive(true);
		}

		/// <summary>
		/// The cast goes through object, so a Draw that is not a BatDraw throws
		/// InvalidCastException here.
		/// </summary>
		public void notifyStalactitePowerUpDraw(Draw draw)
		{
			powerUpComp.powerUpStalactite.collectStalactite((BatDraw)(object)draw);
		}

		/// <summary>
		/// This and the following notify methods forward their data unchanged to the matching
		/// power-up part of powerUpComp.
		/// </summary>
		public void notifyMushroomPowerUpSpots(List<int> createMushroomSpots)
		{
			powerUpComp.powerUpMushroom.NotifySpots(createMushroomSpots);
		}

		public void notifySpiderPowerUpColumnSet(int column)
		{
			powerUpComp.powerUpSpider.NotifySpiderColumn(column);
		}

		public void notifySpiderPowerUpDraws(List<BatDraw> draws)
		{
			powerUpComp.powerUpSpider.NotifySpiderDraw(draws);
		}

		public void notifyCrystalPowerUpCollect(int coins, BingoTuple tuple)
		{
			powerUpComp.powerUpCrystal.collectCrystal(coins, tuple);
		}

		public void notifyFlashlightPowerUpDraw(BatDraw draw)
		{
			powerUpComp.powerUpFlashlight.notifyDraw(draw);
		}

		#endregion

		/// <summary>
		/// Child variants add a ZalrotorImage to the named child of parent through
		/// TransformChildAddComponent; the other variants add it to the object itself. Each loads
		/// the sprite from BatAssetController and keeps its aspect unless told otherwise.
		/// </summary>
		private ZalrotorImage setBatChildSprite (Component parent, string name, string sprite, bool preserveAspect = true)
		{
			return TransformChildAddComponent<ZalrotorImage> (parent, name)
				.SetSprite (BatAssetController.ME.GetSprite (sprite), preserveAspect);
		}

		private ZalrotorImage setBatSprite (Component go, string sprite, bool preserveAspect = true)
		{
			return go.gameObject.AddComponent<ZalrotorImage> ()
				.SetSprite (BatAssetController.ME.GetSprite (sprite), preserveAspect);
		}

		private ZalrotorImage setBatChildSprite (GameObject parent, string name, string sprite, bool preserveAspect = true)
		{
			return TransformChildAddComponent<ZalrotorImage> (parent, name)
				.SetSprite (BatAssetController.ME.GetSprite (sprite), preserveAspect);
		}

		private ZalrotorImage setBatSprite (GameObject go, string sprite, bool preserveAspect = true)
		{
			return go.AddComponent<ZalrotorImage> ()
				.SetSprite (BatAssetController.ME.GetSprite (sprite), preserveAspect);
		}
	}
}
