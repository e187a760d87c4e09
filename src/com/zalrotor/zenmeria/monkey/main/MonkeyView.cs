/*
 * Builds the monkey-themed game screen in Awake and switches it between three screens: the main
 * game, the mascot skin screen and the bonus wheel. Awake finds the canvases by name, attaches the
 * card, ball, level, paytable, dauber and power-up components, wires them into the ball and mascot
 * controllers, and starts the round controller and the music. Screen changes switch canvases to
 * world space and slide them along X with DOTween. The inScreenTransition flag blocks overlapping
 * skin-screen changes. The wheel bonus runs as a chain of a coroutine and timed Invoke calls. The
 * class also takes energy and power-up notifications and passes them to the card and to the
 * power-up component.
 */
using System.Collections;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.ui.camera;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.balls.ballsjumping;
using com.zalrotor.zenmeria.components.bonus.wheel;
using com.zalrotor.zenmeria.components.bonuswheel.ballsphase;
using com.zalrotor.zenmeria.components.card;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.components.gamesettings;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.components.paytable;
using com.zalrotor.zenmeria.components.paytable.paytablecomp;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.components.balls.d2balls;
using com.zalrotor.zenmeria.components.level;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.components.show;
using com.zalrotor.zenmeria.components.transition;
using com.zalrotor.zenmeria.components.window;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.controllers.animation;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.instructions;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.settings;
using com.zalrotor.zenmeria.domain.stats;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.monkey.components.balls;
using com.zalrotor.zenmeria.monkey.components.balls.d2balls;
using com.zalrotor.zenmeria.monkey.components.bonus.baloon;
using com.zalrotor.zenmeria.monkey.components.card;
using com.zalrotor.zenmeria.monkey.components.paytable;
using com.zalrotor.zenmeria.monkey.components.level;
using com.zalrotor.zenmeria.monkey.components.dauber;
using com.zalrotor.zenmeria.monkey.components.gamesettings;
using com.zalrotor.zenmeria.monkey.components.mascot;
using com.zalrotor.zenmeria.monkey.components.powerup;
using com.zalrotor.zenmeria.monkey.components.bonus.wheel;
using com.zalrotor.zenmeria.monkey.controllers;
using com.zalrotor.zenmeria.monkey.engine;
using com.zalrotor.zenmeria.monkey.engine.powerups;
using com.zalrotor.zenmeria.stats;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using com.zalrotor.domain.ui;

namespace com.zalrotor.zenmeria.monkey.main
{
	public class MonkeyView : View
	{
		/// <summary>
		/// Static instance set in Awake. Other controllers reach the view through it, so it stays
		/// null until Awake has run.
		/// </summary>
		public static MonkeyView ME;

		//========================================================================//
		//Componentes fixos
		//========================================================================//
		public Canvas canvasBonus;
		/// <summary>
		/// Assigned only in Awake by name lookup, so every transition method relies on Awake having
		/// run first.
		/// </summary>
		private Canvas canvasBG, canvasGame, canvasGameMiddle, canvasGameFront, canvasMascotSkin;
		public ZalrotorImage bigBallBorder;
		public BallsJumpingComp ballsjumping;
		public ZalrotorButton buttonEnd;
		public BigBall bigBall;
		public BalloonContainer balloonContainer;

		public MonkeyBallPanel ballPanel;
		public MonkeyRegularBallsPanel regularBallsPanel;
		public MonkeyBallPath ballPath;
		public MonkeyCardd cardd;
		public MonkeySkinComp skinComp;

		public MonkeyGameSettingsPanel gameSettings;

		public BonusWheelScreenController bonusWheelScreen;

		/// <summary>
		/// Captured at the end of Awake after the container is placed. The mascot lives on the
		/// container object, so the position is (-2.5, -9, -2) and the rotation is Euler(-10, 180,
		/// 0), which Unity reports as (350, 180, 0).
		/// </summary>
		public Vector3 mascotDefLocalPosition, mascotDefLocalRotation;


		//Boolean to control transitions
		public bool bigBallTransitionState;

		//========================================================================//
		//End Componentes fixos
		//========================================================================//

		//========================================================================//
		//Componentes temporarios, que serão recriados ao trocar de jogo
		//========================================================================//
		private LevelUpSession levelUpSession;
		public MonkeyPaytable paytable;
		public MonkeyLevelBar levelBar;
		public MonkeyDauberPanel dauberPanel;
		public MonkeyMascot mascot;
		public MonkeyInstructions instructionsComp;
		public MonkeyPowerupComp powerupComp;

		//========================================================================//
		//End Componentes temporarios
		//========================================================================//

		private Transform monkeyContainer;

		/// <summary>
		/// Set while the skin canvas slides in or the game canvases slide back.
		/// TransitionToSkinScreen, OnChooseSkin and ShowSkinScreen return without doing anything
		/// while it is true. HideSkinScreen and HideAllGameComponents neither check nor set it.
		/// </summary>
		public bool inScreenTransition;
		
		/// <summary>
		/// These overrides hand the monkey-specific components to code that works through the base
		/// View types.
		/// </summary>
		public override Paytable getPaytable()
		{
			return paytable;
		}

		public override LevelBar getLevelBar() { return levelBar; }

		public override DauberPanel getDauberPanel() { return dauberPanel; }

		public override Mascot getMascot() { return mascot; }

		public override Instructions getInstructions() { return instructionsComp; }

		public override PowerUpComp getPowerUpComp() { return powerupComp; }

		/// <summary>
		/// The order matters here: the sprite sheet must be set before any setMonkey* helper calls
		/// GetSprite, and every component must exist before it is passed to MonkeyBallsController
		/// and MonkeyMascotController.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			ME = this;

			MonkeyAssetController.ME.SetSpriteSheet(new string[]{ "monkeyA", "monkeyB", "monkeyC","monkeyD", "monkeyE", 
				"monkeyF","monkeyG", "monkeyH", "monkeyI"});

			// The jumping-balls group is created at a fixed local position with scale 3.75 and
			// initialised with the monkey assets. Game transitions slide it along X together with
			// the game canvases.
			ballsjumping = GameObjectAddComponent<BallsJumpingComp>("BallsJumping");
			ballsjumping.transform.localPosition = new Vector3(0f, 5.9f, 6);
			ballsjumping.transform.localScale = new Vector3(3.75f, 3.75f, 3.75f);
			ballsjumping.Initiate(MonkeyAssetController.ME);

			bigBall = GameObjectAddComponent<BigBall>("BigBall3D");

			// BACKGROUND
			canvasBG = GameObjectGetComponent<Canvas>("CanvasBG");
			
			canvasGame = GameObjectGetComponent<Canvas>("CanvasGameBack");

			canvasGameMiddle = GameObjectGetComponent<Canvas>("CanvasGameMiddle");

			canvasGameFront = GameObjectGetComponent<Canvas>("CanvasGameFront");

			canvasMascotSkin = GameObjectGetComponent<Canvas>("CanvasMascotSkin");

			canvasBonus = GameObjectGetComponent<Canvas>("CanvasBonus");

			// The card gets its background and the ball-door sprite first, then the door is moved
			// to (4, 280, -2), and only then is the card behaviour attached.
			GameObject card = canvasGameMiddle.transform.Find("Card").gameObject;
			setMonkeySprite(card, "bgcard", true);
			setMonkeyChildSprite(card, "BallsDoor", "ballbase", true);
			
			card.transform.Find("BallsDoor").transform.localPosition = new Vector3(4.0f, 280.0f, -2.0f);
			cardd = card.AddComponent<MonkeyCardd>();

			setCommonChildSprite(canvasBG, "BG", "loader_monkey1");
			setCommonChildSprite(canvasBG, "BGheader", "loader_monkey2");
			
			ballPath = TransformChildAddComponent<MonkeyBallPath>(canvasGame, "BallStage");
			levelBar = TransformChildAddComponent<MonkeyLevelBar>(canvasGame,"UserLevel");
			gameSettings = TransformChildAddComponent<MonkeyGameSettingsPanel>(canvasGameMiddle,"GameSettingsPanel");
			
			// The play button uses the common asset sprite. Its controller is disabled and
			// re-enabled around the skin screen and the wheel bonus.
			playButtonController = this.AddGameObject(canvasGameMiddle, "PlayButton", CommonAssetController.ME, "PlayButton").AddComponent<PlayButtonController>();

			ballPanel = TransformChildAddComponent<MonkeyBallPanel>(canvasGameMiddle,"BallPanel");

			paytable = TransformChildAddComponent<MonkeyPaytable>(canvasGameFront,"Paytable");
			balloonContainer = TransformChildAddComponent<BalloonContainer>(canvasGameFront, "BalloonContainer");
			instructionsComp = TransformChildAddComponent<MonkeyInstructions>(canvasGameFront, "InstructionsContainer");
			
			regularBallsPanel = TransformChildAddComponent<MonkeyRegularBallsPanel>(canvasGameMiddle,"RegularBalls");
			bigBallBorder = setMonkeyChildSprite(canvasGameMiddle, "BigBall", "ballcage");
			dauberPanel = TransformChildAddComponent<MonkeyDauberPanel>(canvasGameMiddle,"DauberPanel");
			powerupComp = GameObjectAddComponent<MonkeyPowerupComp>("PowerupComp");
			
			skinComp = TransformChildAddComponent<MonkeySkinComp>(canvasMascotSkin,"SkinComp");
			skinComp.Initiate("SkinSlot", "outfit");
			// Called only after the ball path, both panels, the big ball, its border and the
			// jumping balls have all been assigned.
			MonkeyBallsController.ME.Initiate(ballPath, ballPanel, regularBallsPanel, bigBall, bigBallBorder, ballsjumping);

			// The mascot component goes on the MascotContainer object found in the scene. The skin
			// saved in settings is applied, and the mascot model is then parented under the
			// container, zeroed, and given sorting order 45.
			monkeyContainer = GameObject.Find("MascotContainer").transform;
			mascot = monkeyContainer.gameObject.AddComponent<MonkeyMascot>();
			mascot.ApplySkin(SettingsController.ME.retrieveSkin(MonkeyVBB.ME));
			mascot.MascotGameObject.transform.SetParent(monkeyContainer);
			mascot.MascotGameObject.transform.localPosition = Statics.VECTOR3_ZERO;
			GameObjectUtils.SetOrderInLayer(mascot.MascotGameObject.transform, 45);

			buttonEnd = canvasGameFront.transform.Find("ButtonEnd").gameObject.AddComponent<ZalrotorButton>();
			buttonEnd.SetSprites(CommonAssetController.ME.GetSprite("btend"));
			// Clicking End hands control to the round controller's EndRound.
			buttonEnd.AddClickEvent(() => MonkeyRoundController.ME.EndRound());

			// Default placement of the mascot: scale 0.4, position (-2.5, -9, -2), turned 180
			// degrees. MascotFinishPrize restores this same position.
			monkeyContainer.localScale = Statics.VECTOR3_ONE * 0.4f;
			monkeyContainer.localPosition = new Vector3(-2.5f, -9f, -2f);
			monkeyContainer.localRotation = Quaternion.Euler(-10.0f, 180.0f, 0.0f);

			mascotDefLocalPosition = new Vector3(mascot.transform.localPosition.x, mascot.transform.localPosition.y, mascot.transform.localPosition.z);
			mascotDefLocalRotation = mascot.transform.localEulerAngles;
			
			// A trigger box sized 7×9×7 and centred 3 units up. The skin screen moves its centre
			// to (-6, 8, 0), and HideSkinScreen moves it back to (0, 3, 0).
			BoxCollider collider = monkeyContainer.gameObject.AddComponent<BoxCollider>();
			collider.isTrigger = true;
			collider.size = new Vector3(7.0f, 9.0f, 7.0f);
			collider.center = new Vector3(0.0f, 3.0f, 0.0f);

			// The game canvases take their reference resolution and pixels-per-unit from
			// VariantController, so their layout follows the active variant.
			canvasGame.GetComponent<CanvasScaler>().referenceResolution = VariantController.ME.CanvasScale;
			canvasGame.GetComponent<CanvasScaler>().referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

			canvasGameMiddle.GetComponent<CanvasScaler>().referenceResolution = VariantController.ME.CanvasScale;
			canvasGameMiddle.GetComponent<CanvasScaler>().referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

			canvasGameFront.GetComponent<CanvasScaler>().referenceResolution = VariantController.ME.CanvasScale;
			canvasGameFront.GetComponent<CanvasScaler>().referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

			canvasGameMiddle.GetComponent<CanvasScaler>().referenceResolution = VariantController.ME.CanvasScale;
			canvasGameMiddle.GetComponent<CanvasScaler>().referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;
			
			// The bonus canvas stays inactive until ShowWheelScreen. The wheel screen controller
			// is attached here while the canvas is off.
			canvasBonus.gameObject.SetActive(false);
			bonusWheelScreen = TransformChildAddComponent<BonusWheelScreenController>(canvasBonus, "BonusWheelScreen");

			// Mascot and round controllers are started only once the mascot and all panels exist.
			MonkeyMascotController.ME.Initiate(mascot);

			MonkeyRoundController.ME.OnInitialize();

			SoundController.ME.FadeChangeMusic(MonkeyAssetController.ME.GetAsset<AudioClip>("Trilha_Macaco-opt2_v3"), 1.0f, 0.4f);
			// The skin canvas stays hidden until ShowSkinScreen activates it.
			canvasMascotSkin.gameObject.SetActive(false);

			ZalrotorCamera.ME.Initiate(GameObject.Find("Main Camera").GetComponent<Camera>());

			// With zero powers in the player stats and the level controller not filled, the mascot
			// shows the new-power alert at startup.
			if (ZENMERIAMainStats.ME.powers == 0 && !LevelController.ME.filled)
				MonkeyMascotController.ME.AlertNewItem(AlertType.NEW_POWER);
			
			// When no power-up is available, the HUD power stats are updated with (false, true).
			if (MonkeyPowerUpController.ME.availableCount() == 0)
				ZENMERIAHudServices.ME.changePowerStats(false, true);
		}

		/// <summary>
		/// Moves the mascot container to (1.5, -10, -4). MascotFinishPrize puts it back at the
		/// Awake position.
		/// </summary>
		public void MascotOnFuji()
		{
			monkeyContainer.localPosition = new Vector3(1.5f, -10.0f, -4.0f);
		}

		public void MascotFinishPrize()
		{
			monkeyContainer.localPosition = new Vector3(-2.5f, -9f, -2f);
		}

		/// <summary>
		/// Creates a fresh GameObject carrying the round controller, whose ME is used throughout
		/// this class.
		/// </summary>
		public override void instantiateRoundController()
		{
			new GameObject("MonkeyRoundController").AddComponent<MonkeyRoundController>();
		}
		
		/// <summary>
		/// Maps a stat name to a mascot alert. "coins" shows NOT_ENOUGH_COINS and "powers" shows
		/// NEW_POWER. Any other string, including null, throws ZalrotorException.
		/// </summary>
		public void MascotInsufficientStats(string currentStats)
		{
			switch (currentStats)
			{
				case "coins":
					MonkeyMascotController.ME.AlertNewItem(AlertType.NOT_ENOUGH_COINS);
					break;
				case "powers":
					MonkeyMascotController.ME.AlertNewItem(AlertType.NEW_POWER);
					break;
				default:
					throw new ZalrotorException("UNKNOW ALERT STATS: " + currentStats);
			}
		}

		/// <summary>
		/// Registered as the HUD exit handler in ShowSkinScreen. It fires the mascot's skin-back
		/// event and then OnChooseSkin, which does nothing while a transition is running.
		/// </summary>
		public void closeSkinScreen()
		{
			MonkeyMascotController.ME.SkinBackEvent();
			OnChooseSkin();
		}
		
		/// <summary>
		/// Slides the game out and the skin screen in. Because ShowSkinScreen sets
		/// inScreenTransition, repeated taps during the slide are ignored.
		/// </summary>
		public void TransitionToSkinScreen()
		{
			if (inScreenTransition)
				return;
			
			HideAllGameComponents();
			ShowSkinScreen();
		}
		
		/// <summary>
		/// The reverse path. ShowGameComponents sets the flag again right away and clears it only
		/// when the game canvases are back at x = 0.
		/// </summary>
		public void OnChooseSkin()
		{
			if (inScreenTransition)
				return;
			
			HideSkinScreen();
			ShowGameComponents();
		}
		
		/// <summary>
		/// Places the skin canvas at world x = 15 and slides it to 0 over 1.5 s. When the slide
		/// completes, the mascot tap event becomes SkinBackEvent, the flag is cleared and the play
		/// buttons are disabled. The rest of the setup below runs immediately, not after the slide.
		/// </summary>
		public void ShowSkinScreen()
		{
			if (inScreenTransition)
				return;
			
			inScreenTransition = true;
			
			canvasMascotSkin.gameObject.SetActive(true);
			canvasMascotSkin.renderMode = RenderMode.WorldSpace;
			canvasMascotSkin.transform.position = new Vector3(15, 0, 10);
			mascot.PlayAnima("Clothes_in");
			canvasMascotSkin.transform.DOMoveX(0f, 1.5f).OnComplete(() =>
			{
				MonkeyMascotController.ME.SetMascotEvent(MonkeyMascotController.ME.SkinBackEvent);
				inScreenTransition = false;
				playButtonController.DisableButtons();
			});

			skinComp.Reset();
			skinComp.ShowBackground();

			// The HUD exit button is relabelled "back" and routed to closeSkinScreen until
			// HideSkinScreen removes the handler.
			ZENMERIAHudServices.ME.SetCustomExitHandler(closeSkinScreen, Dictio.ME.Upper("back"));
			ZENMERIAHudServices.ME.hideEnergyInstructions();

			Transform skinMonkey = GameObject.Find("MascotContainer").transform;
			BoxCollider colliderbox = skinMonkey.gameObject.GetComponent<BoxCollider>();
			// Shifts the mascot trigger box to match the skin-screen layout.
			colliderbox.center = new Vector3(-6.0f, 8.0f, 0.0f);
		}
		
		/// <summary>
		/// Slides the skin canvas back to x = 15 over 1.5 s, then deactivates it and re-enables the
		/// play buttons. The HUD handler and collider reset take effect immediately.
		/// </summary>
		public void HideSkinScreen()
		{
			canvasMascotSkin.renderMode = RenderMode.WorldSpace;
			canvasMascotSkin.transform.DOMoveX(15f, 1.5f).OnComplete(()=>
			{
				canvasMascotSkin.gameObject.SetActive(false);
				playButtonController.EnableButtons();
			});
			
			skinComp.HideBackground();
			
			ZENMERIAHudServices.ME.removeCustomExitHandler();
			
			Transform skinMonkey = GameObject.Find("MascotContainer").transform;
			BoxCollider colliderbox = skinMonkey.gameObject.GetComponent<BoxCollider>();
			colliderbox.center = new Vector3(0f, 3.0f, 0f);
		}
		
		/// <summary>
		/// Each canvas must be in world space for its transform to tween. Join runs the four X
		/// slides at the same time as the first one, and the callback runs only after all of them
		/// finish. The callback returns the back and middle canvases to camera space, with the
		/// middle at plane distance 25. CloseWheelBonusStep2 passes 0 so the layout returns without
		/// a visible slide.
		/// </summary>
		public void ShowGameComponents(float easeTime = 1.5f)
		{
			inScreenTransition = true;
			
			canvasGame.renderMode = RenderMode.WorldSpace;
			canvasGameMiddle.renderMode = RenderMode.WorldSpace;
			canvasGameFront.renderMode = RenderMode.WorldSpace;
			
			DOTween.Sequence()
				.Append(canvasGame.transform.DOMoveX(0f, easeTime))
				.Join(canvasGameMiddle.transform.DOMoveX(0f, easeTime))
				.Join(canvasGameFront.transform.DOMoveX(0f, easeTime))
				.Join(ballsjumping.transform.DOMoveX(0f, easeTime))
				.AppendCallback(() =>
				{
					canvasGame.renderMode = RenderMode.ScreenSpaceCamera;
					canvasGameMiddle.renderMode = RenderMode.ScreenSpaceCamera;
					canvasGameMiddle.planeDistance = 25.0f;
					
					bigBall.gameObject.SetActive(bigBallTransitionState);
				
					MonkeyMascotController.ME.IsEnabled = true;
					inScreenTransition = false;
				});
		}
		
		/// <summary>
		/// Slides the three game canvases and the jumping balls to x = -30, by default over 2 s.
		/// These are independent tweens, not a sequence. The mascot controller is disabled, and the
		/// big ball's active state is saved before it is hidden. ShowTransitionScreen passes 0 to
		/// clear the screen at once.
		/// </summary>
		private void HideAllGameComponents(float easeTime = 2f)
		{
			canvasGame.renderMode = RenderMode.WorldSpace;
			canvasGameMiddle.renderMode = RenderMode.WorldSpace;
			canvasGameFront.renderMode = RenderMode.WorldSpace;
			
			MonkeyMascotController.ME.IsEnabled = false;
			
			canvasGame.transform.DOMoveX(-30f, easeTime);
			canvasGameMiddle.transform.DOMoveX(-30f, easeTime);
			canvasGameFront.transform.DOMoveX(-30f, easeTime);
			ballsjumping.transform.DOMoveX(-30f, easeTime);
			
			bigBallTransitionState = bigBall.gameObject.activeSelf;
			
			bigBall.gameObject.SetActive(false);
		}
		/// <summary>
		/// Adds or removes the CanvasFront layer bit in the main camera's culling mask. For
		/// example, if that layer were index 8, 1 &lt;&lt; 8 = 256 is OR-ed in to show the layer
		/// and AND-ed out with ~256 to hide it.
		/// </summary>
		public void SetCanvasFrontRendering(bool status)
		{
			if (status)
				Camera.main.cullingMask |=  1 << LayerMask.NameToLayer("CanvasFront");
			else
				Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("CanvasFront"));
		}
		
		/// <summary>
		/// The bar is refreshed from LevelController.ME.nextLevelFill.
		/// </summary>
		public void UpdateXp(int xp)
		{
			levelBar.UpdateBar(LevelController.ME.nextLevelFill);
		}
		
		/// <summary>
		/// The session is stored for ShowWheelScreen, which runs about 4.5 s later. The bar reset
		/// and the disabled play buttons apply immediately.
		/// </summary>
		public void LaunchWheelBonus(LevelUpSession session)
		{
			levelBar.ResetBar();
			playButtonController.DisableButtons();
			
			levelUpSession = session;
			StartCoroutine(DoLaunchWheelBonus());
		}
		
		/// <summary>
		/// After the frame ends, the round enters interval mode, all four canvases switch to world
		/// space and the mascot plays Wheel_in. ShowTransitionScreen fires 4.5 s later, so the
		/// mascot's intro plays before the game is cleared. Invoke uses the method name as a
		/// string, so renaming the target breaks the call silently. The HUD stays locked until
		/// CloseWheelBonusStep2.
		/// </summary>
		private IEnumerator DoLaunchWheelBonus()
		{
			yield return new WaitForEndOfFrame();
			
			MonkeyRoundController.ME.OnIntervalGame(false);
			
			canvasBG.renderMode = RenderMode.WorldSpace;
			canvasGame.renderMode = RenderMode.WorldSpace;
			canvasGameMiddle.renderMode = RenderMode.WorldSpace;
			canvasGameFront.renderMode = RenderMode.WorldSpace;

			mascot.PlayAnima("Wheel_in");
			this.Invoke("ShowTransitionScreen", 4.5f);
			ZENMERIAHudServices.ME.locked = true;
			ZENMERIAHudServices.ME.hideEnergyInstructions();
		}
		
		/// <summary>
		/// Clears the game view instantly (easeTime 0) and then opens the wheel.
		/// </summary>
		private void ShowTransitionScreen()
		{
			HideAllGameComponents(0f);
			ShowWheelScreen();
		}
		
		/// <summary>
		/// The canvas must be active before InitBonus. The spin button is enabled one second later,
		/// about 5.5 s after the coroutine started.
		/// </summary>
		private void ShowWheelScreen()
		{
			canvasBonus.gameObject.SetActive(true);
		
			bonusWheelScreen.InitBonus(levelUpSession);
			
			levelBar.UpdateBar(LevelController.ME.nextLevelFill);
			
			Invoke("WheelScreenResetMascot", 1f);
			
			SoundController.ME.FadeChangeMusic(MonkeyAssetController.ME.GetAsset<AudioClip>("trilha_levelup_looping"), 1.0f, 0.7f);
		}
		
		private void WheelScreenResetMascot()
		{
			bonusWheelScreen.enableSpinButton();
		}
		
		/// <summary>
		/// Step 1 plays the exit animation and the closing sound at once. Step 2 restores the game
		/// 3.3 s later, once the animation has had time to play.
		/// </summary>
		public void CloseWheelBonus()
		{
			CloseWheelBonusStep1();
			Invoke("CloseWheelBonusStep2", 3.3f);
		}
		
		private void CloseWheelBonusStep1()
		{
			mascot.PlayAnima("Wheel_out");
			SoundController.ME.StopMusic();
			SoundController.ME.PlayFx(MonkeyAssetController.ME.GetAsset<AudioClip>("trilha_levelup_concluir"));
		}
		
		/// <summary>
		/// Energy instructions appear only when all five checks pass. For example, at level 2 with
		/// 3 powers, available power-ups, and power-ups disabled but switchable, they show. At
		/// level 3 they do not.
		/// </summary>
		private void CloseWheelBonusStep2()
		{
			if (MonkeyPowerUpController.ME.canSwitchEnableState() && !MonkeyPowerUpController.ME.enabled &&
				MonkeyPowerUpController.ME.availableCount() > 0 && LevelController.ME.level <= 2 && ZENMERIAMainStats.ME.powers > 0)
			{
				ZENMERIAHudServices.ME.showEnergyInstructions();
			}
			
			bonusWheelScreen.ResetScreen();
			ShowGameComponents(0f);
			levelBar.UpdateText();
			canvasBonus.gameObject.SetActive(false);
			
			MonkeyMascotController.ME.endBonusEvent();
			ZENMERIAHudServices.ME.locked = false;
			
			SoundController.ME.PlayMusic(MonkeyAssetController.ME.GetAsset<AudioClip>("Trilha_Macaco-opt2_v3"), 0.4f);
			
			// The play button comes back 0.75 s after the game is restored.
			Invoke("InvokeEnablePlayButton", 0.75f);
		}
		
		private void InvokeEnablePlayButton()
		{
			playButtonController.EnableButtons();
		}
		
		//========================================================================//
		//Implementações controller
		//========================================================================//
		public void notifyNoMorePowersAvailable() => MonkeyCardd.ME.HidePowerUpSpots(false);
		
		/// <summary>
		/// Returns at once while a round exists. Otherwise, if a power-up is available, it refills
		/// an empty spot list before placing the spots on the card, and if none is available it
		/// hides the spots. The play button is always updated, and the machine resets unless
		/// preventReset is true.
		/// </summary>
		public override void OnEnergyChange(bool preventReset = false)
		{
			if(MonkeyGameEngine.ME.round != null)
				return;
			
			if(MonkeyPowerUpController.ME.available())
			{
				if(MonkeyPowerUpController.ME.spots.Count == 0)
					MonkeyPowerUpController.ME.resetSpots();
				
				cardd.InsertPowerUpSpots();
			}
			else
			{
				cardd.HidePowerUpSpots(preventReset);
			}
			
			//Update play button state and round state
			MonkeyRoundController.ME.UpdatePlayButton();
			if(!preventReset)
				MonkeyRoundController.ME.ResetMachine();
		}

		/// <summary>
		/// Plays the mark sound and removes the card spot at the triggered tuple.
		/// </summary>
		public override void notifyPowerUpTrigger(object powerup, BingoTuple tuple)
		{
			SoundController.ME.PlayFx(CommonAssetController.ME.GetAsset<AudioClip>("marcacao_poder"));
			cardd.HideSpot(tuple);
		}

		/// <summary>
		/// Hides the jumping balls, ball panel, cage border and settings while the dauber is shown.
		/// OffDauber turns the same four back on.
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

		public void notifyDarumaPowerUpBallSet(int ball, int coinsPayout)
		{
			powerupComp.DispatchDaruma(ball);
		}

		/// <summary>
		/// The round is paused before the Daruma collect animation starts.
		/// </summary>
		public void notifyDarumaPowerUpReleased()
		{
			MonkeyRoundController.ME.PauseRoundForPowerUp();
			powerupComp.CollectDaruma();
		}

		public void notifyDicePowerUpWild(DicePowerUp powerup)
		{
			powerupComp.OnDiceSun();
		}

		public void notifyDicePowerUpRandom(int diceValue, System.Collections.Generic.List<MonkeyDraw> draws)
		{
			powerupComp.OnDiceNumber(diceValue, draws);
		}

		public void notifyDicePowerUpWildDraw(MonkeyDraw draw)
		{
			powerupComp.DiceWildDraw(draw);
		}

		public void notifySnowballPowerUpDraws(System.Collections.Generic.List<MonkeyDraw> draws)
		{
			powerupComp.MarkSnowball(draws);
		}

		/// <summary>
		/// Only logs the drawn number. The visible katana effect comes through
		/// notifyKatanaPowerUpMissingSlots.
		/// </summary>
		public void notifyKatanaPowerUpRandom(MonkeyDraw draw)
		{
			Utils.log("notifyKatanaPowerUpRandom: " + draw.number);
		}

		public void notifyKatanaPowerUpMissingSlots(System.Collections.Generic.List<MonkeyDraw> draws)
		{
			powerupComp.DispatchKatana(draws);
		}

		public void notifyEnergyPowerUpSlotMatch(int index, int matchCount)
		{
			powerupComp.UpdateEnergy(matchCount);
		}
		
		/// <summary>
		/// Each index becomes a BingoTuple, whose line and column select the card slot whose energy
		/// marker is turned on.
		/// </summary>
		public void notifyEnergyPowerUpSet(System.Collections.Generic.List<int> indexes)
		{
			foreach (int index in indexes)
			{
				BingoTuple tuple = new BingoTuple(index);
				MonkeyCardd.ME.slotList[tuple.line, tuple.column].EnablePowerupEnergy();
			}
		}

		public void notifyEnergyPowerUpReleased(int energies)
		{
			powerupComp.CompleteEnergy(energies);
		}


		//========================================================================//
		//Custom functions
		//========================================================================//
		private ZalrotorImage setMonkeyChildSprite(Component parent, string name , string sprite, bool preserveAspect = true)
		{
			// Adds a ZalrotorImage to the named child and sets a sprite from the monkey sheet,
			// keeping the aspect ratio by default. Awake uses these helpers for the card, ball
			// door and cage border.
			return TransformChildAddComponent<ZalrotorImage>(parent, name).SetSprite(MonkeyAssetController.ME.GetSprite(sprite), preserveAspect);
		}
		
		/// <summary>
		/// Puts the image on the given component's own object instead of on a child.
		/// </summary>
		private ZalrotorImage setMonkeySprite(Component go, string sprite, bool preserveAspect = true)
		{
			return go.gameObject.AddComponent<ZalrotorImage>().SetSprite(MonkeyAssetController.ME.GetSprite(sprite), preserveAspect);
		}
		
		/// <summary>
		/// GameObject overload of the child helper. Awake calls it with the card object.
		/// </summary>
		private ZalrotorImage setMonkeyChildSprite(GameObject parent, string name , string sprite, bool preserveAspect = true)
		{
			return TransformChildAddComponent<ZalrotorImage>(parent, name).SetSprite(MonkeyAssetController.ME.GetSprite(sprite), preserveAspect);
		}
		
		/// <summary>
		/// GameObject overload of the direct helper. Awake uses it for the card background.
		/// </summary>
		private ZalrotorImage setMonkeySprite(GameObject go, string sprite, bool preserveAspect = true)
		{
			return go.AddComponent<ZalrotorImage>().SetSprite(MonkeyAssetController.ME.GetSprite(sprite), preserveAspect);
		}
	}
}
