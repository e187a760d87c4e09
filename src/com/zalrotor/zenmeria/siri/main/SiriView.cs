/*
 * Builds and drives the Siri game screen. Awake finds the layered canvases and attaches Siri
 * components to named children. It hands those components to the balls, mascot and round
 * controllers, then places animated background props. Screen changes slide the game canvases and
 * the skin canvas along X with DOTween, and inScreenTransition makes some entry points ignore
 * calls while a slide runs. The level-up wheel bonus is a timed chain. LaunchWheelBonus starts a
 * coroutine, the coroutine schedules the spring and transition steps with Invoke, and
 * CloseWheelBonus reverses it in two delayed steps. Energy and dauber hooks show or hide power-up
 * spots and the ball-related panels.
 */
using System.Collections;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;

using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.ui.camera;
using com.zalrotor.domain.ui.d2;

using com.zalrotor.zenmeria.siri.controllers;

using com.zalrotor.zenmeria;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.components.balls;
using com.zalrotor.zenmeria.components.balls.ballsjumping;
using com.zalrotor.zenmeria.components.dauber;
using com.zalrotor.zenmeria.components.gamesettings;
using com.zalrotor.zenmeria.components.level;
using com.zalrotor.zenmeria.components.mascots;
using com.zalrotor.zenmeria.components.mascots.alert;
using com.zalrotor.zenmeria.components.paytable;
using com.zalrotor.zenmeria.components.powerup;
using com.zalrotor.zenmeria.components.progressBar;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.settings;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.siri.components.balls;
using com.zalrotor.zenmeria.siri.components.balls.d2balls;
using com.zalrotor.zenmeria.siri.components.bonus.baloon;
using com.zalrotor.zenmeria.siri.components.bonus.transition;
using com.zalrotor.zenmeria.siri.components.paytable;
using com.zalrotor.zenmeria.siri.components.bonus.wheel;
using com.zalrotor.zenmeria.siri.components.card;
using com.zalrotor.zenmeria.siri.components.dauber;
using com.zalrotor.zenmeria.siri.components.gamesettings;
using com.zalrotor.zenmeria.siri.components.level;
using com.zalrotor.zenmeria.siri.components.mascot;
using com.zalrotor.zenmeria.siri.components.powerup;
using com.zalrotor.zenmeria.siri.engine;


namespace com.zalrotor.zenmeria.siri.main {
    /// <summary>
    /// The getter overrides return the Siri-typed fields below, so callers that use View's abstract
    /// component types receive the Siri components. Those fields are set in Awake and stay null
    /// before it runs.
    /// </summary>
    public class  SiriView : View {

        /// <summary>
        /// Set at the start of Awake, so it holds the most recently awakened instance and is null
        /// before any Awake.
        /// </summary>
        public static  SiriView ME;
        /// <summary>
        /// Awake makes the bonus canvas inactive and disables the transition canvas component.
        /// ShowTransitionScreen, ShowWheelScreen and CloseWheelBonusStep2 switch them on and off
        /// during the wheel bonus.
        /// </summary>
        public  Canvas canvasBonus;
        public  Canvas canvasTransition;

        /// <summary>
        /// Only the wheel launch changes canvasBG's render mode; the three game canvases below
        /// slide together in the show and hide methods.
        /// </summary>
        private Canvas canvasBG;
        private Canvas canvasGame;
        private Canvas canvasGameMiddle;
        private Canvas canvasGameFront;
        /// <summary>
        /// Awake deactivates this at its end; ShowSkinScreen and HideSkinScreen slide it in from x
        /// = 15 and back out.
        /// </summary>
        private Canvas  canvasMascotSkin;

        /// <summary>
        /// This is the "BigBall" child image with the "ballcage" sprite. It is passed to
        /// SiriBallsController and toggled by OnDauber and OffDauber.
        /// </summary>
        public  ZalrotorImage    bigBallBorder;
        public  BallsJumpingComp ballsjumping;
        public  ZalrotorButton   buttonEnd;
        public  BigBall         bigBall;
        public  BalloonContainer balloonContainer;
        
        public SiriBallPanel    ballPanel;
        public SiriRegularBallsPanel regularBallsPanel;
        public  SiriBallPath    ballPath;
        public  SiriCardd            cardd;
        public  SiriSkinComp    skinComp;
        public  SiriGameSettingsPanel gameSettings;
        public  BonusWheelScreenController   bonusWheelScreen;
        public  BonusWheelTransitionController bonusWheelTransition;
        public  ZalrotorMovieClip   siriSpring;
        /// <summary>
        /// Captured in Awake after the mascot container is placed; the wheel bonus moves the mascot
        /// away and tweens it back to these values.
        /// </summary>
        public  Vector3         mascotDefLocalPosition;
        public  Vector3         mascotDefLocalRotation;
        /// <summary>
        /// HideAllGameComponents stores whether bigBall was active before hiding it, and
        /// ShowGameComponents restores exactly that state.
        /// </summary>
        public  bool            bigBallTransitionState;
        

        /// <summary>
        /// Stored by LaunchWheelBonus and read in ShowWheelScreen, because the Invoke chain between
        /// them cannot pass arguments.
        /// </summary>
        private  LevelUpSession  levelUpSession;

        public  override Paytable   getPaytable() { return paytable; }
        public  override LevelBar   getLevelBar() { return levelBar; }
        public  override DauberPanel getDauberPanel() {return dauberPanel;}
        public  override Mascot getMascot() {return mascot;}
        public  override Instructions getInstructions() {return instructionsComp;}
        public  override PowerUpComp getPowerUpComp() {return powerUpComp;}

        public  SiriPaytable paytable;
        public  SiriLevelBar     levelBar; 
        public  SiriDauberPanel dauberPanel;
        public  SiriMascot mascot;
        public  SiriInstructions instructionsComp;
        public  SiriPowerUpComp powerUpComp;
        
        /// <summary>
        /// Set while a slide tween runs and cleared in that tween's completion callback.
        /// TransitionToSkinScreen, OnChooseSkin and ShowSkinScreen return early while it is true;
        /// HideSkinScreen does not check it.
        /// </summary>
        public  bool inScreenTransition = false;

		/// <summary>
		/// Order matters here. ME and the sprite sheets come first, and the canvases are fetched
		/// before anything is attached to them. The ball components exist before loadBalls, and the
		/// mascot is created before SiriMascotController.Initiate.
		/// </summary>
		protected override void Awake() {
			base.Awake();

            // Singleton
            ME = this;

            // Registered before any sprite lookup, since the setSiri helpers and the spring clip
            // below read sprites through SiriAssetController.
            SiriAssetController.ME.SetSpriteSheet( new string[] {
				"siriA","siriB","siriC","siriD","siriE","siriF","siriG","siriH","siriI","siriU"
			} );

            // The jumping balls are positioned and scaled before Initiate receives the asset
            // controller.
            ballsjumping = GameObjectAddComponent<BallsJumpingComp>( "BallsJumping" );

            ballsjumping.transform.localPosition    = new Vector3( 0, 6, 6.2f );
            ballsjumping.transform.localScale       = new Vector3( 3.75f, 3.75f, 3.75f );

            ballsjumping.Initiate( SiriAssetController.ME );

            // BigBall
            bigBall = GameObjectAddComponent<BigBall>( "BigBall3D" );

            // Layers
            canvasBG            = GameObjectGetComponent<Canvas>( "CanvasBG" );
            // Later steps look children up under these canvases, so each named canvas must exist
            // in the scene.
            canvasGame          = GameObjectGetComponent<Canvas>( "CanvasGameBack" );
            canvasGameMiddle    = GameObjectGetComponent<Canvas>( "CanvasGameMiddle" );
            canvasGameFront     = GameObjectGetComponent<Canvas>( "CanvasGameFront" );
            canvasMascotSkin    = GameObjectGetComponent<Canvas>( "CanvasMascotSkin" );
            canvasBonus         = GameObjectGetComponent<Canvas>( "CanvasBonus" );
            canvasTransition    = GameObjectGetComponent<Canvas>( "CanvasTransition" );
            

            // The CARD
            GameObject  card = canvasGameMiddle.transform.Find("Card").gameObject;

            // The card gets its background image on itself and a "BallsDoor" child image, which is
            // moved to (4, 280, -2). SiriCardd is added after these images are in place.
            setSiriSprite( card, "bgcard" );
            setSiriChildSprite( card, "BallsDoor", "ballbase" );

            card.transform.Find("BallsDoor").transform.localPosition = new Vector3(4, 280, -2);

            cardd = card.AddComponent<SiriCardd>();

            
            // BG
            setCommonChildSprite( canvasBG, "BG", "loader_siri1" );
            setCommonChildSprite( canvasBG, "BGheader", "loader_siri2" );

            // BALL STAGE
            ballPath = TransformChildAddComponent<SiriBallPath>( canvasGame, "BallStage" );

            // Parented under canvasGame, so the level bar slides with that layer during screen
            // transitions.
            levelBar = TransformChildAddComponent<SiriLevelBar>( canvasGame, "UserLevel" );

            // GAME SETTINGS
            gameSettings = TransformChildAddComponent<SiriGameSettingsPanel>( canvasGameMiddle, "GameSettingsPanel" );

            //PLAY BUTTON
			playButtonController = AddGameObject( canvasGameMiddle, "PlayButton", CommonAssetController.ME, "PlayButton" )
			.AddComponent<PlayButtonController>();

			// BALL PANEL
            ballPanel = TransformChildAddComponent<SiriBallPanel>( canvasGameMiddle, "BallPanel" );

            // PAYTABLE DIALOG
            paytable = TransformChildAddComponent<SiriPaytable>( canvasGameFront, "Paytable" );

            // Attached to the front game canvas, next to the paytable and instructions dialogs.
            balloonContainer = TransformChildAddComponent<BalloonContainer>( canvasGameFront, "BalloonContainer" );

            // INSTRUCTIONS DIALOG
            instructionsComp = TransformChildAddComponent<SiriInstructions>( canvasGameFront, "InstructionsContainer" );

            // REGULARBALLS
            regularBallsPanel = TransformChildAddComponent<SiriRegularBallsPanel>( canvasGameMiddle, "RegularBalls" );

            // BIGBALL
            bigBallBorder = setSiriChildSprite( canvasGameMiddle, "BigBall", "ballcage" );

            // DAUBER PANEL
            dauberPanel     = TransformChildAddComponent<SiriDauberPanel>( canvasGameMiddle, "DauberPanel" );
            
            // POWERUP COMP
            powerUpComp = GameObjectAddComponent<SiriPowerUpComp>("PowerupComp");

            // SKIN COMP
            skinComp = TransformChildAddComponent<SiriSkinComp>( canvasMascotSkin, "SkinComp" );

            // Gets the "SkinSlot" and "crabhat" names; the skin canvas stays visible until the end
            // of Awake hides it.
            skinComp.Initiate( "SkinSlot", "crabhat" );

            // INITIALIZE BALLS CONTROLLER            
            SiriBallsController.ME.loadBalls(
				ballPath, ballPanel, regularBallsPanel, bigBall, bigBallBorder, ballsjumping
			);

            // The spring animation is built from the "spring" sprites and starts inactive.
            // ShowBonusSpring activates and plays it, and ShowTransitionScreen hides it again.
            siriSpring = TransformChildAddComponent<ZalrotorMovieClip>( canvasGame, "SiriSpring" );
			siriSpring.AddMovie(SiriAssetController.ME.GetSprites("spring"), 24, true);
			siriSpring.loop = 0;
			siriSpring.gameObject.SetActive(false);

            // SIRI MASCOT
            Transform trSiriGO = GameObject.Find( "MascotContainer" ).transform;

            // The mascot component sits on the scene's MascotContainer object. The skin saved in
            // settings is applied first, then the mascot model is parented under the container at
            // local zero with sorting order 45.
            mascot = trSiriGO.gameObject.AddComponent<SiriMascot>();
            mascot.ApplySkin( SettingsController.ME.retrieveSkin( SiriVBB.ME ) );
            mascot.MascotGameObject.transform.SetParent( trSiriGO );
            mascot.MascotGameObject.transform.localPosition = Statics.VECTOR3_ZERO;
            GameObjectUtils.SetOrderInLayer( mascot.MascotGameObject.transform, 45 );

            // BUTTON END
            buttonEnd = TransformChildAddComponent<ZalrotorButton>( canvasGameFront, "ButtonEnd" );

            buttonEnd.SetSprites(
				new Sprite[] { CommonAssetController.ME.GetSprite("btend") }
			);

            // Clicking the end button ends the current round through SiriRoundController; the
            // button starts disabled.
            buttonEnd.AddClickEvent( ()=>{ SiriRoundController.ME.EndRound(); } );
            buttonEnd.Enable( false, 0.8f );

            // Transforms
            trSiriGO.localScale             = new Vector3(0.6f, 0.6f, 0.6f);
            // mascot was added to trSiriGO, so mascot.transform is this same transform. The next
            // line therefore stores (-3.04, -10.34, 3.42) as the default position.
            trSiriGO.localPosition          = new Vector3( -3.04f, -10.34f, 3.42f );
            trSiriGO.localRotation          = Quaternion.Euler( 6.1f, 340, 356 );
            mascotDefLocalPosition          = new Vector3( mascot.transform.localPosition.x, mascot.transform.localPosition.y, mascot.transform.localPosition.z);
            mascotDefLocalRotation          = new Vector3( mascot.transform.localRotation.x, mascot.transform.localRotation.y, mascot.transform.localRotation.z );

            // Gives the mascot container a 7-unit trigger box raised 1.4 units. As a trigger it
            // reports overlaps without blocking physics.
            BoxCollider boxCollider         = trSiriGO.gameObject.AddComponent<BoxCollider>();
            boxCollider.isTrigger           = true;
            boxCollider.size                = new Vector3( 7, 7, 7 );
            boxCollider.center              = new Vector3( 0, 1.4f, 0 );

            // Canvas Scaler
            CanvasScaler canvasScalerBack   = canvasGame.GetComponent<CanvasScaler>();
            // Each game canvas takes the same reference resolution and pixels-per-unit from
            // VariantController, so the layers scale alike.
            canvasScalerBack.referenceResolution = VariantController.ME.CanvasScale;
            canvasScalerBack.referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

            CanvasScaler canvasScalerFront  = canvasGameMiddle.GetComponent<CanvasScaler>();
            canvasScalerFront.referenceResolution = VariantController.ME.CanvasScale;
            canvasScalerFront.referencePixelsPerUnit = VariantController.ME.PixelsPerUnit;

            CanvasScaler fgc                = canvasGameFront.GetComponent<CanvasScaler>();
            fgc.referenceResolution         = VariantController.ME.CanvasScale;
            fgc.referencePixelsPerUnit      = VariantController.ME.PixelsPerUnit;

            CanvasScaler scaler             = canvasGameMiddle.GetComponent<CanvasScaler>();
            scaler.referenceResolution      = VariantController.ME.CanvasScale;
            scaler.referencePixelsPerUnit   = VariantController.ME.PixelsPerUnit;
            
            // inicializa os comuns
            canvasBonus.gameObject.SetActive(false);
            // The bonus canvas is deactivated before the wheel screen component is attached to it;
            // ShowWheelScreen activates it.
            bonusWheelScreen = TransformChildAddComponent<BonusWheelScreenController>( canvasBonus, "BonusWheelScreen" );

            // Only the Canvas component is disabled here, so the transition controller below can
            // still be attached and set up.
            canvasTransition.enabled = false;
            bonusWheelTransition = TransformChildAddComponent<BonusWheelTransitionController>( canvasTransition, "BonusWheelTransition" );

            // INICIA MODELOS
            SiriMascotController.ME.Initiate( mascot );

            SiriRoundController.ME.OnInitialize();

            // The idle track started here is the same one CloseWheelBonusStep2 plays again after
            // the bonus.
            SoundController.ME.FadeChangeMusic( SiriAssetController.ME.GetAsset<AudioClip>( "trilha_siri_idle_v2" ), 1f, 0.7f, false, true, false );

            // COQUEIRO
            GameObject coqueiro = GameObject.Instantiate( SiriAssetController.ME.GetAsset<GameObject>( "coqueiro" ) );
            
            // The "coqueiro" prop is instantiated from the Siri assets, given a puppet animator,
            // then placed on the CanvasFront layer. SetCanvasFrontRendering can hide or show that
            // layer.
            ZalrotorPuppetAnimator animAgua = coqueiro.AddComponent<ZalrotorPuppetAnimator>();
            animAgua.Initiate( "coqueiro", SiriAssetController.ME, 10 );
            
            coqueiro.transform.localScale    = new Vector3( 0.9f, 0.9f, 0.9f );
            coqueiro.transform.localPosition = new Vector3( -9.7f, -8.1f, 5.75f );

            GameObjectUtils.AddLayerToObject( coqueiro, "CanvasFront", true );

            // The "mar" prop follows the same steps with its own animator and position.
            GameObject mar = GameObject.Instantiate( SiriAssetController.ME.GetAsset<GameObject>( "mar" ) );

            ZalrotorPuppetAnimator marAnim = mar.AddComponent<ZalrotorPuppetAnimator>();
            marAnim.Initiate( "mar", SiriAssetController.ME, 5 );

            mar.transform.localPosition = new Vector3( -0.08f, 89.27f, 11);

            GameObjectUtils.AddLayerToObject( mar, "CanvasFront", true );

            // Hide Skin Screen
            canvasMascotSkin.gameObject.SetActive(false);

            // Get main camera component
            ZalrotorCamera.ME.Initiate(
                GameObject.Find( "Main Camera" ).GetComponent<Camera>()
            );

            // ALERTAR QUE AINDA EXISTEM ItemS
            if( ((MainStats)ZENMERIAMainStats.ME).powers == 0 && LevelController.ME.filled == false ){
                // With zero powers and a level bar not yet filled, the mascot alerts about energy
                // as soon as the screen opens.
                SiriMascotController.ME.AlertNewItem( AlertType.NEW_ENERGY );
            }

            // If no power-ups are available, the HUD power stats are changed with (false, true).
            if( SiriPowerUpController.ME.availableCount() == 0 ){
                ZENMERIAHudServices.ME.changePowerStats( false, true );
            }

		}

		/// <summary>
		/// Each call adds a new GameObject named "SiriRoundController" with that component; nothing
		/// here checks for an existing one.
		/// </summary>
		public override void instantiateRoundController()
		{
			new GameObject("SiriRoundController").AddComponent<SiriRoundController>();
		}

        /// <summary>
        /// Only "coins" and "powers" (exact, case-sensitive) map to alerts; any other string,
        /// including null, throws ZalrotorException.
        /// </summary>
        public void MascotInsufficientStats( string currentStats ){
            
            switch ( currentStats ){
            case "coins":
                SiriMascotController.ME.AlertNewItem( AlertType.NEW_COIN );
                break;
            case "powers":
                SiriMascotController.ME.AlertNewItem( AlertType.NEW_ENERGY );
                break;
            default:
                throw new ZalrotorException("UNKNOW ALERT STATS: "+currentStats);
            }
        }

        /// <summary>
        /// Registered as the HUD exit handler by ShowSkinScreen. It raises SkinBackEvent and then
        /// OnChooseSkin, which does nothing while a slide is still running.
        /// </summary>
        public void closeSkinScreen(){
            SiriMascotController.ME.SkinBackEvent();
            
            OnChooseSkin();
        }

        /// <summary>
        /// HideAllGameComponents does not set the flag, so ShowSkinScreen sets it right after the
        /// 2-second hide starts.
        /// </summary>
        public void TransitionToSkinScreen(){

            if( inScreenTransition ) return;

            // Apenas desabilite as telas
            HideAllGameComponents( 2f );

            ShowSkinScreen();
        }

        public void OnChooseSkin(){

            if( inScreenTransition ) return;

            HideSkinScreen();

            // Apenas ative as telas
            ShowGameComponents( 1.5f );
        }

        /// <summary>
        /// The skin canvas is put in world space at x = 15 and slides to x = 0 over 1.5 s. On
        /// completion the mascot event becomes SkinBackEvent, the flag clears and the play buttons
        /// are disabled.
        /// </summary>
        public void ShowSkinScreen(){

            if( inScreenTransition ) return;

            inScreenTransition = true;
            
            // Ativa a janela de troca de skin
            canvasMascotSkin.gameObject.SetActive(true);
            
            canvasMascotSkin.renderMode = RenderMode.WorldSpace;
            canvasMascotSkin.transform.position = new Vector3( 15, 0, 10 );
            canvasMascotSkin.transform.DOMoveX( 0, 1.5f ).OnComplete( 
                delegate{ 
                    SiriMascotController.ME.SetMascotEvent( SiriMascotController.ME.SkinBackEvent );
                    inScreenTransition = false;
                    playButtonController.DisableButtons();
            }); 

            // refresh the skin comp
            skinComp.Reset();

            skinComp.ShowBackground();

            ZENMERIAHudServices.ME.SetCustomExitHandler( closeSkinScreen, Dictio.ME.Upper("back") );

			ZENMERIAHudServices.ME.hideEnergyInstructions();
        }

        /// <summary>
        /// Reverses ShowSkinScreen: the canvas slides back to x = 15, then it is deactivated and
        /// the play buttons are re-enabled. The HUD exit handler is removed at once.
        /// </summary>
        public void HideSkinScreen(){

            canvasMascotSkin.renderMode = RenderMode.WorldSpace;
            canvasMascotSkin.transform.DOMoveX( 15, 1.5f ).OnComplete( 
                delegate{ 
                    canvasMascotSkin.gameObject.SetActive(false);
                    playButtonController.EnableButtons();
                });

            skinComp.HideBackground();

            ZENMERIAHudServices.ME.removeCustomExitHandler();
        }

        /// <summary>
        /// The canvases are switched to world space so their transforms can be tweened. Append plus
        /// Join runs all four slides at the same time, and the callback runs after the longest one
        /// ends. With easeTime 0, as after the wheel bonus, the canvases jump back straight away.
        /// </summary>
        public void ShowGameComponents( float easeTime = 1.5f ){
            inScreenTransition = true;

            canvasGame.renderMode = RenderMode.WorldSpace;
            canvasGameMiddle.renderMode = RenderMode.WorldSpace;
            canvasGameFront.renderMode = RenderMode.WorldSpace;

            DOTween.Sequence()
            .Append( canvasGame.transform.DOMoveX(0, easeTime ) )
            .Join( canvasGameMiddle.transform.DOMoveX(0, easeTime ) )
            .Join( canvasGameFront.transform.DOMoveX(0, easeTime ) )
            .Join( ballsjumping.transform.DOMoveX(0f, easeTime))
            .AppendCallback(delegate {
                // Once the slide ends, the back and middle layers return to overlay mode, the big
                // ball and mascot interaction are restored, and the flag clears.
                canvasGame.renderMode = RenderMode.ScreenSpaceOverlay;
                canvasGameMiddle.renderMode = RenderMode.ScreenSpaceOverlay;
                canvasGameMiddle.planeDistance = 25;
                bigBall.gameObject.SetActive( bigBallTransitionState );
                SiriMascotController.ME.IsEnabled = true;
                inScreenTransition = false;
            });
        }

        /// <summary>
        /// Slides the three game canvases and the jumping balls to x = -30 with no completion
        /// callback. It also disables the mascot controller, so callers must call
        /// ShowGameComponents to undo it.
        /// </summary>
        void HideAllGameComponents( float easeTime = 2f ){
            canvasGame.renderMode = RenderMode.WorldSpace;
            canvasGameMiddle.renderMode = RenderMode.WorldSpace;
            canvasGameFront.renderMode = RenderMode.WorldSpace;

            SiriMascotController.ME.IsEnabled = false;
            canvasGame.transform.DOMoveX( -30, easeTime );
            canvasGameMiddle.transform.DOMoveX( -30, easeTime );
            canvasGameFront.transform.DOMoveX( -30, easeTime );
            ballsjumping.transform.DOMoveX(-30f, easeTime);

            // Example: if the big ball was already inactive, false is stored and it stays hidden
            // when the game components come back.
            bigBallTransitionState = bigBall.gameObject.activeSelf;
            bigBall.gameObject.SetActive( false );
        }

        /// <summary>
        /// Adds or removes the CanvasFront layer bit in the main camera's culling mask. If that
        /// layer's index were 8, the bit would be 256, which this sets with OR or clears with AND
        /// NOT.
        /// </summary>
        public void SetCanvasFrontRendering( bool status )
		{
			if( status )
				Camera.main.cullingMask |= 1 << LayerMask.NameToLayer( "CanvasFront" );
			else
				Camera.main.cullingMask &= ~( 1 << LayerMask.NameToLayer( "CanvasFront" ) );
		}
        

        /// <summary>
        /// The bar is redrawn from LevelController.nextLevelFill.
        /// </summary>
        public void UpdateXp( int xp ){
            levelBar.UpdateBar( LevelController.ME.nextLevelFill );
        }


        /// <summary>
        /// Resets the bar and locks the play buttons before the bonus, then stores the session for
        /// ShowWheelScreen and starts the timed chain.
        /// </summary>
        public void LaunchWheelBonus( LevelUpSession session )
        {
            levelBar.ResetBar();

            playButtonController.DisableButtons();

            levelUpSession = session;

            StartCoroutine( DoLaunchWheelBonus() );
        }

        /// <summary>
        /// After one end-of-frame wait, the timeline runs from that moment. The mascot jump starts
        /// at 0 s and its rise to y = 12 runs from 2.6 s to 3.5 s. The spring appears at 2 s and
        /// the transition at 3.6 s. The HUD stays locked until CloseWheelBonusStep2.
        /// </summary>
        IEnumerator DoLaunchWheelBonus(){
            
            yield return new WaitForEndOfFrame();

            SiriRoundController.ME.OnIntervalGame( false );

            canvasBG.renderMode = RenderMode.WorldSpace;
            canvasGame.renderMode = RenderMode.WorldSpace;
            canvasGameMiddle.renderMode = RenderMode.WorldSpace;
            canvasGameFront.renderMode = RenderMode.WorldSpace;

            canvasTransition.renderMode = RenderMode.WorldSpace;

            mascot.PlaySpecificAnima( "WheelJump", SiriMascot.EYE_ANIMATE._default, 0.5f, SiriMascot.MOUTH_ANIMATE.OPEN, 0.5f );
            mascot.transform.DOLocalMoveY(12, 0.9f).SetDelay( 2.6f );

            Invoke( "ShowBonusSpring", 2f );

            Invoke( "ShowTransitionScreen", 3.6f);

            ZENMERIAHudServices.ME.locked = true;
            ZENMERIAHudServices.ME.hideEnergyInstructions();
        }

        /// <summary>
        /// Shows and plays the spring with two jump sound effects; ShowTransitionScreen hides it
        /// 1.6 s later.
        /// </summary>
        void ShowBonusSpring(){
            siriSpring.gameObject.SetActive(true);
			siriSpring.Play();

            SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "levelup_jump" ), 1f, 0.4f );
            SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "levelup_crabjump" ), 1f, 0.5f );
        }

        /// <summary>
        /// Hides the game layers instantly, turns on the transition canvas and snaps the mascot to
        /// (0, -2, -1) with a zero-length tween. The wheel screen follows 2.2 s later, about 5.8 s
        /// after launch.
        /// </summary>
        void ShowTransitionScreen(){
            // Esconde a mola
            siriSpring.gameObject.SetActive(false);

            HideAllGameComponents( 0 );

            canvasTransition.enabled = true;

            bonusWheelTransition.Init();

            mascot.transform.DOLocalMove( new Vector3(0, -2, -1), 0 );

            SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "levelup_crabfly" ), 1f, 0.1f );

            SiriMascotController.ME.LipSync( 0, false );

            Invoke( "ShowWheelScreen", 2.2f );
        }

        /// <summary>
        /// Swaps the transition canvas for the bonus canvas and starts the wheel with the stored
        /// session. The mascot then drops from (-2, 8.3, 5) to its default y over 3 s with an
        /// elastic ease.
        /// </summary>
        void ShowWheelScreen(){
            bonusWheelTransition.Close();
            canvasTransition.enabled = false;

            canvasBonus.gameObject.SetActive(true);

            bonusWheelScreen.InitBonus( levelUpSession );

            levelBar.UpdateBar( LevelController.ME.nextLevelFill );

            // Four seconds later the mascot goes idle and the spin button is enabled, after the
            // 3-second drop has finished.
            Invoke( "WheelScreenResetMascot", 4 );

            mascot.transform.DOLocalMove(
                new Vector3(-2, 8.3f, 5), 0
            );

            mascot.transform.DOLocalMoveY(
                mascotDefLocalPosition.y, 3
            ).SetEase(Ease.OutElastic).SetDelay(0.01f);

            SoundController.ME.FadeChangeMusic( SiriAssetController.ME.GetAsset<AudioClip>( "trilha_levelup1" ), 1f, 0.7f, false, true, false );
            SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "levelup_crabfall" ), 1f, 1.2f );
    
            SiriMascotController.ME.LipSync( 0, false );
        }

        /// <summary>
        /// Called by Invoke from ShowWheelScreen; enabling spin only here keeps the wheel locked
        /// during the mascot's entrance.
        /// </summary>
        void WheelScreenResetMascot(){
            mascot.PlaySpecificAnima( "Idle" );

            bonusWheelScreen.enableSpinButton();
        }

        /// <summary>
        /// Step 2 runs 2 s after step 1, while step 1's walk-out is still finishing.
        /// </summary>
        public void CloseWheelBonus(){
            CloseWheelBonusStep1();

            Invoke( "CloseWheelBonusStep2", 2f );
        }

        /// <summary>
        /// The mascot walks to x = -13 from 0.6 s to 2.1 s, then snaps to x = -15 at the default y
        /// and z 3.42. That leaves it off to the left for step 2 to walk it back.
        /// </summary>
        void CloseWheelBonusStep1(){
            mascot.PlayAnima("Walk");

            mascot.transform.DOLocalMoveX(-13, 1.5f).SetDelay(.6f).OnComplete(
                delegate{
                    mascot.transform.localPosition = new Vector3(-15, mascotDefLocalPosition.y, 3.42f);
                });

            SoundController.ME.StopMusic();

            SoundController.ME.PlayFx( SiriAssetController.ME.GetAsset<AudioClip>( "trilha_levelup2" ), 1f, 0 );
        }

        /// <summary>
        /// The energy hint is shown only when the power-up state can switch, is off, and has spots
        /// available. The level must also be 2 or lower, with at least one power in stock.
        /// </summary>
        void CloseWheelBonusStep2(){

            if( SiriPowerUpController.ME.canSwitchEnableState() && ! SiriPowerUpController.ME.enabled && 
                SiriPowerUpController.ME.availableCount() > 0 && LevelController.ME.level <= 2 && 
                ((MainStats)ZENMERIAMainStats.ME).powers > 0 ){

                ZENMERIAHudServices.ME.showEnergyInstructions();
            }

            // The wheel is reset and the game layers are brought back at once before the bonus
            // canvas is hidden.
            bonusWheelScreen.ResetScreen();

            ShowGameComponents(0);
            levelBar.UpdateText();
            canvasBonus.gameObject.SetActive(false);
            SiriMascotController.ME.endBonusEvent();

            // The walk back starts 1.5 s after step 2 begins, about 3.5 s after CloseWheelBonus.
            // When it ends, any alert left by the wheel screen is shown once and cleared to NONE.
            mascot.transform.DOLocalMoveX(mascotDefLocalPosition.x, 1.7f).SetDelay(1.5f)
            .OnStart( delegate { 
                mascot.PlayAnima("Walk"); 
            })
            .OnComplete(delegate {
                if( bonusWheelScreen.changeSiriAlert != AlertType.NONE ){
                    SiriMascotController.ME.AlertNewItem( bonusWheelScreen.changeSiriAlert );
                    bonusWheelScreen.changeSiriAlert = AlertType.NONE;
                }
            });

            // Unlocks the HUD locked in DoLaunchWheelBonus and restarts the idle music; the play
            // buttons follow 0.75 s later.
            ZENMERIAHudServices.ME.locked = false;
            SoundController.ME.PlayMusic( SiriAssetController.ME.GetAsset<AudioClip>( "trilha_siri_idle_v2" ), 0.7f, true, 0f );

            Invoke( "InvokeEnablePlayButton", 0.75f);
        }

        /// <summary>
        /// Invoke target, since Invoke can only call a method by name.
        /// </summary>
        void InvokeEnablePlayButton(){
            playButtonController.EnableButtons();
        }

        public void notifyNoMorePowersAvailable(){
            SiriCardd.ME.HidePowerUpSpots( false );
        }

        /// <summary>
        /// Ignored while a round is running. Otherwise power-up spots are refilled when empty and
        /// shown, or hidden when none are available. The play button is updated, and the machine is
        /// reset unless preventReset is true.
        /// </summary>
        public override void OnEnergyChange( bool preventReset = false )
        {
            if( SiriGameEngine.ME.round != null ) return;

            if ( SiriPowerUpController.ME.available() ) {

                if ( SiriPowerUpController.ME.spots.Count == 0 )
                    SiriPowerUpController.ME.resetSpots();

                cardd.InsertPowerUpSpots();
            } else {
                cardd.HidePowerUpSpots( preventReset );
            }

            SiriRoundController.ME.UpdatePlayButton();

            if( ! preventReset )
                SiriRoundController.ME.ResetMachine();
        }

        /// <summary>
        /// Plays the power sound and hides the card spot matching the triggered tuple.
        /// </summary>
        public override void notifyPowerUpTrigger( object powerup, BingoTuple tuple )
        {
            SoundController.ME.PlayFx( 
                CommonAssetController.ME.GetAsset<AudioClip>( "marcacao_poder" ), 1f, 0f );

            cardd.HideSpot( tuple );
        }

        /// <summary>
        /// While daubing, the jumping balls, ball panel, big-ball cage and settings panel are
        /// hidden; OffDauber shows the same four again.
        /// </summary>
        public override void OnDauber(){
            ballsjumping.gameObject.SetActive( false );
            ballPanel.gameObject.SetActive( false );
            bigBallBorder.gameObject.SetActive( false );
            gameSettings.gameObject.SetActive( false );
        }

        public override void OffDauber(){
            ballsjumping.gameObject.SetActive( true );
            ballPanel.gameObject.SetActive( true );
            bigBallBorder.gameObject.SetActive( true );
            gameSettings.gameObject.SetActive( true );
        }

        /// <summary>
        /// The child overloads add a ZalrotorImage to the named child of parent. The others add it
        /// to the object itself. Every overload takes its sprite from SiriAssetController and
        /// preserves aspect unless told otherwise.
        /// </summary>
        ZalrotorImage setSiriChildSprite( Component parent, string name, string sprite, bool preserveAspect = true ){

            ZalrotorImage si             = TransformChildAddComponent<ZalrotorImage>( parent, name );
            si.SetSprite( SiriAssetController.ME.GetSprite( sprite ), preserveAspect );

            return si;
        }

        ZalrotorImage setSiriSprite( Component go, string sprite, bool preserveAspect = true ){
            ZalrotorImage si             = go.gameObject.AddComponent<ZalrotorImage>();
            si.SetSprite( SiriAssetController.ME.GetSprite( sprite ), preserveAspect );

            return si;
        }

        /// <summary>
        /// Same as the Component overload, for callers that hold a GameObject such as the card.
        /// </summary>
        ZalrotorImage setSiriChildSprite( GameObject parent, string name, string sprite, bool preserveAspect = true ){

            ZalrotorImage si             = TransformChildAddComponent<ZalrotorImage>( parent, name );
            si.SetSprite( SiriAssetController.ME.GetSprite( sprite ), preserveAspect );

            return si;
        }

        ZalrotorImage setSiriSprite( GameObject go, string sprite, bool preserveAspect = true ){
            ZalrotorImage si             = go.AddComponent<ZalrotorImage>();
            si.SetSprite( SiriAssetController.ME.GetSprite( sprite ), preserveAspect );

            return si;
        }
    }
}
