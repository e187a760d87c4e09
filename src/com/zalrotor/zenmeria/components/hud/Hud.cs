/*
 * Builds and drives the game's heads-up overlay. Awake stores the instance in ME through
 * Singleton.enforce and keeps it across scene loads. Initiate attaches buttons, sprites and
 * localized labels to named child objects, then hides the overlay. The MStatus setter switches
 * between lobby, in-game and secondary-screen layouts: it chooses whether the exit button shows,
 * what it says, and which sign-in flags the login notification gets. Button handlers play a click
 * sound and route to the store, menu or navigator. Coin and power values go to HudStatsDisplay and
 * HudPowerDisplay, while LockedMoney keeps a running sum of held coins that is never left
 * negative.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.utils;
using com.zalrotor.zenmeria.components.hud.jackpotnotification;
using com.zalrotor.zenmeria.components.hud.loginnotification;
using com.zalrotor.zenmeria.components.tournament;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.stats;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using JackpotNotification = com.zalrotor.zenmeria.components.hud.jackpotnotification.JackpotNotification;

namespace com.zalrotor.zenmeria.components.hud {
    public class Hud : ZENMERIAComponent {

        /// <summary>
        /// Assigned in Awake from Singleton.enforce, so it is only usable after that Awake has run.
        /// </summary>
        public static Hud ME;
        /// <summary>
        /// Changed only by LockMoney, UnlockMoney and FlushStats, and pulled back to zero by
        /// CheckLockedMoneyIntegrity whenever it drops below zero.
        /// </summary>
        public int LockedMoney { get; private set; }

        private const bool PRINT_STATS = false;

        private HudStatsDisplay mHudStatsDisplayController;


        public HudPowerDisplay mHudPowerDisplayController;
        public SettingsController mSettingsController;

        /// <summary>
        /// When true, PowerHandler, StoreHandler, ExitHandler and MenuHandler all return before
        /// playing the click sound or navigating.
        /// </summary>
        public bool locked { get; set; }

        /// <summary>
        /// Read by ExitHandler: IN_GAME returns to the lobby, SECONDARY closes the open secondary
        /// screen, and LOBBY makes the exit press do nothing beyond the sound.
        /// </summary>
        public enum HudStatus {
            LOBBY,
            IN_GAME,
            SECONDARY
        }

        private HudStatus mStatus;
        private JackpotNotification jackpotNotification;
        private LoginNotificationController loginNotificationController;

        /// <summary>
        /// Resets CheckStartup to false, so Initiate builds the UI unless SetGameStartup is called
        /// afterwards. Releasing HUD_SEMAPHORE lets code waiting on the HUD continue once ME is
        /// assigned.
        /// </summary>
        public void Awake() {
            CheckStartup = false;
            ME = Singleton.enforce<Hud>(ME, this);
            DontDestroyOnLoad(gameObject);
            ZENMERIAContext.ME.HUD_SEMAPHORE.release();
        }
        /// <summary>
        /// With CheckStartup set, Initiate, LockMoney, UnlockMoney, FlushStats and
        /// CheckLockedMoneyIntegrity all return at once.
        /// </summary>
        public void SetGameStartup() {
            CheckStartup = true;
        }

        /// <summary>
        /// Puts the canvas in front of the main camera at distance 2, with sorting order 115 so it
        /// draws over canvases with a lower order.
        /// </summary>
        public void SetHudCamera() {
            var camera = GetComponent<Canvas>();
            camera.worldCamera = Camera.main;
            camera.planeDistance = 2f;
            camera.sortingOrder = 115;
        }

        private ZalrotorButton mButtonExit;
        private TournamentPanel mTournamentPanel;

        private ZalrotorImage energybg;
        private ZalrotorText energylabel;
        private ZalrotorImage energyArrow;
        private ZalrotorImage blockScreen;


        /// <summary>
        /// Must run before Reload, MStatus, the energy-instruction methods and the button handlers,
        /// because those dereference fields assigned only here. Each button is made by adding a
        /// Button and then a ZalrotorButton to the same object.
        /// </summary>
        public void Initiate() {
            if (CheckStartup) return;
            SetHudCamera();

            GameObject statsGO = this.gameObject.transform.FindChild("HudStatsDisplay").gameObject;
            mHudStatsDisplayController = statsGO.AddComponent<HudStatsDisplay>();

            GameObject statsDisplay = statsGO.transform.FindChild("StatsDisplay").gameObject;
            ZalrotorButton statsBtn = statsDisplay.AddComponent<Button>().gameObject.AddComponent<ZalrotorButton>();
            // Pressing the chip counter opens the store with storeActiveTab true, while the power
            // display passes false.
            statsBtn.AddDownEvent(() => StoreHandler(true));
            statsBtn.Enable(true, .1f);

            GameObject powerDisplay = this.gameObject.transform.FindChild("PowerDisplay").gameObject;
            ZalrotorButton powerBtn = powerDisplay.AddComponent<Button>().gameObject.AddComponent<ZalrotorButton>();
            powerBtn.AddDownEvent(() => PowerHandler(false));
            powerBtn.Enable(true, .1f);
            mHudPowerDisplayController = powerDisplay.AddComponent<HudPowerDisplay>();

            mButtonExit = transform.FindChild("ExitButton").gameObject.AddComponent<ZalrotorButton>();
            mButtonExit.gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("btleave"));
            mButtonExit.transform.FindChild("Text").transform.gameObject.GetComponent<Text>().text = Dictio.ME.Get("exit").ToUpper();
            mButtonExit.AddClickEvent(ExitHandler);
            mButtonExit.Enable(true, .8f);

            ZalrotorButton menuButton = transform.FindChild("MenuButton").gameObject.AddComponent<ZalrotorButton>();
            menuButton.gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("btmenu"));
            menuButton.AddClickEvent(MenuHandler);
            menuButton.Enable(true, .2f);

            GameObject chatButton = transform.FindChild("ChatButton").gameObject;
            chatButton.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("btchat"));

            // mTournamentPanel and tourneyTransform point at the same child object, and both are
            // deactivated near the end of Initiate.
            mTournamentPanel = this.gameObject.transform.FindChild("TournamentPanel").gameObject.AddComponent<TournamentPanel>();

            var tourneyTransform = this.transform.FindChild("TournamentPanel");

            tourneyTransform.FindChild("Background").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("bttourney"));
            tourneyTransform.FindChild("Coin").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("iconchip"));

            mSettingsController = this.transform.FindChild("MenuScreen").gameObject.AddComponent<SettingsController>();


            // Energy instructions
            energybg = this.transform.FindChild("Instruction/EnergyInstruction/bg").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("helppower"));
            // Together with energybg and energyArrow, this label makes up the energy hint that is
            // toggled by ShowEnergyInstructions and HideEnergyInstructions.
            energylabel = this.transform.FindChild("Instruction/EnergyInstruction/label").gameObject.AddComponent<ZalrotorText>();
            energylabel.text = Dictio.ME.Get("energyInstruction");
            energyArrow = this.transform.FindChild("Instruction/EnergyInstruction/arrow").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("helppointer"));

            // Starts inactive and is switched on only while the energy hint is shown.
            blockScreen = this.transform.FindChild("blockScreen").gameObject.AddComponent<ZalrotorImage>();
            blockScreen.gameObject.SetActive(false);

            jackpotNotification = AddGameObject(this.transform, "JackpotNotification", CommonAssetController.ME, "JackpotNotification").AddComponent<JackpotNotification>();
            jackpotNotification.reset();

            loginNotificationController = AddGameObject(this.transform, "LoginNotification", CommonAssetController.ME, "LoginNotification").AddComponent<LoginNotificationController>();
            // Because UI draw order follows sibling order, the first sibling draws behind the
            // other HUD children. It is anchored 75 units below its anchor.
            loginNotificationController.transform.SetAsFirstSibling();
            loginNotificationController.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -75);
            loginNotificationController.Initiate();

            mButtonExit.gameObject.SetActive(false);
            chatButton.SetActive(false);
            mTournamentPanel.gameObject.SetActive(false);
            tourneyTransform.gameObject.SetActive(false);

            ZENMERIAHudServices.ME.updateStats(false);
            // Initiate ends with the overlay hidden, so callers must call Show to make it visible.
            Hide();

            // This call returns early unless the arrow is still active, so it only clears the hint
            // when it was left on.
            HideEnergyInstructions();
        }

        /// <summary>
        /// Re-applies the localized exit and energy texts and reloads settings and login
        /// notifications. It then sets MStatus to LOBBY, which hides the exit button and rebuilds
        /// the login flags from NONE.
        /// </summary>
        public void Reload() {
            mButtonExit.transform.FindChild("Text").transform.gameObject.GetComponent<Text>().text = Dictio.ME.Get("exit").ToUpper();

            HideEnergyInstructions();
            energylabel.text = Dictio.ME.Get("energyInstruction");

            ZENMERIAHudServices.ME.updateStats(false);

            mSettingsController.Reload();

            loginNotificationController.state = LoginNotificationController.State.NONE;
            loginNotificationController.Reload();

            MStatus = HudStatus.LOBBY;
        }

        /// <summary>
        /// Killing the arrow's tweens first stops repeated calls from stacking loops. The arrow
        /// starts at y 83 and moves to y 70 over one second, and SetLoops(-1) repeats that move
        /// with no end.
        /// </summary>
        public void ShowEnergyInstructions() {
            energyArrow.transform.DOKill();
            energybg.gameObject.SetActive(true);
            energylabel.gameObject.SetActive(true);
            energyArrow.gameObject.SetActive(true);
            energyArrow.transform.localPosition = new Vector3(-155.2f, 83f, 0f);
            energyArrow.transform.DOLocalMoveY(70f, 1f).SetLoops(-1);
            blockScreen.gameObject.SetActive(true);
        }

        public void HideEnergyInstructions() {

            // The arrow's own active flag is the marker for whether the hint is currently shown.
            if (!energyArrow.gameObject.activeSelf) return;

            energyArrow.transform.DOKill();
            energybg.gameObject.SetActive(false);
            energylabel.gameObject.SetActive(false);
            energyArrow.gameObject.SetActive(false);
            blockScreen.gameObject.SetActive(false);
        }

        #region button_handlers

        /// <summary>
        /// In the lobby this only opens the store, and only when no secondary screen is open. In
        /// other screens, zero powers opens the store and calls ChangeStatus(false, true); any
        /// other count calls ChangeStatus(false, false).
        /// </summary>
        private void PowerHandler( bool storeActiveTab = true ) {
            if ( locked ) return;

            SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "botao_v2" ) );

            if ( NavigatorServices.MEE.Primary == Screens.LOBBY ) {
                if ( NavigatorServices.MEE.Secondary != null ) return;
                Screens.STORE_SCREEN.trigger( new Carry( storeActiveTab ) );
                return;
            }

            if ( ZENMERIAMainStats.ME.powers == 0 ) {
                if ( NavigatorServices.MEE.Secondary != null ) return;
                Screens.STORE_SCREEN.trigger( new Carry( storeActiveTab ) );
                mHudPowerDisplayController.ChangeStatus( false, true );
                return;
            }

            mHudPowerDisplayController.ChangeStatus( false, false );
        }

        /// <summary>
        /// Opens the store unless a secondary screen is already showing.
        /// </summary>
        private void StoreHandler( bool storeActiveTab = true ) {
            if ( locked ) return;

            SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "botao_v2" ) );
            if ( NavigatorServices.MEE.Secondary != null ) return;
            Screens.STORE_SCREEN.trigger( new Carry( storeActiveTab ) );
        }

        /// <summary>
        /// In IN_GAME it hides the energy hint through the HUD services and loads the lobby. In
        /// SECONDARY it releases the current secondary screen.
        /// </summary>
        public void ExitHandler() {
            if ( locked ) return;

            SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "botao_v2" ) );
            if ( mStatus == HudStatus.IN_GAME ) {
                ZENMERIAHudServices.ME.hideEnergyInstructions();
                NavigatorServices.MEE.load( Screens.LOBBY );
            } else if ( mStatus == HudStatus.SECONDARY ) 
                NavigatorServices.MEE.releaseSecondary( NavigatorServices.MEE.Secondary.Screen );


        }


        /// <summary>
        /// Holds the label shown before a custom handler was set, so ExecuteAndRemove and
        /// removeCustomExitHandler can put it back.
        /// </summary>
        private string currentExitText;
        /// <summary>
        /// An empty customText keeps the current label, and a null handler registers ExitHandler
        /// again. A non-null handler is wrapped in ExecuteAndRemove, so after it runs the exit
        /// button goes back to ExitHandler and the saved label.
        /// </summary>
        public void SetCustomExitHandler( UnityAction handler, string customText = "" ) {
            currentExitText = mButtonExit.transform.FindChild( "Text" ).transform.gameObject.GetComponent<Text>().text;

            if ( customText != "" ) {
                setExitButtonLabel( customText );
            }
            if ( handler != null )
                mButtonExit.AddClickEvent( () => ExecuteAndRemove( handler ) );
            else {
                mButtonExit.AddClickEvent( ExitHandler );
            }
                
        }

        public void removeCustomExitHandler() {
            mButtonExit.AddClickEvent( ExitHandler );
            setExitButtonLabel( currentExitText );
        }

        /// <summary>
        /// Triggers the exit button's click path with null event data, as if the user had clicked
        /// it.
        /// </summary>
        public void ExecuteExitClick() {
            mButtonExit.OnPointerClick( null );
        }

        private void ExecuteAndRemove( UnityAction handler ) {
            handler?.Invoke();

            mButtonExit.AddClickEvent( ExitHandler );
            setExitButtonLabel( currentExitText );
        }

        /// <summary>
        /// The setter stores the new status before adjusting the layout, so ExitHandler sees it at
        /// once. Setting the same value again still re-runs the layout work, for example rebuilding
        /// the lobby sign-in flags.
        /// </summary>
        public HudStatus MStatus {
            get { 
                return mStatus; }
            set {
                mStatus = value;

                switch ( value ) {
                    case HudStatus.LOBBY:
                        mButtonExit.gameObject.SetActive( false );
                        if ( loginNotificationController != null ) {
                            loginNotificationController.gameObject.SetActive( true );

                            // Starting from NONE clears flags left from an earlier lobby visit.
                            // Each true check ORs in one flag: if "UID" and "PHONE" are suggested
                            // and the user is welcomed, the result is FACEBOOK | SMS | CONNECTED.
                            loginNotificationController.state = LoginNotificationController.State.NONE;

                           

                            if ( CredentialsServices.ME.suggestSignIn( "UID" ) )
                                loginNotificationController.state |= LoginNotificationController.State.FACEBOOK;

                            if ( CredentialsServices.ME.suggestSignIn( "EMAIL" ) )
                                loginNotificationController.state |= LoginNotificationController.State.EMAIL;

                            if ( CredentialsServices.ME.suggestSignIn( "PHONE" ) )
                                loginNotificationController.state |= LoginNotificationController.State.SMS;

                            if ( CredentialsServices.ME.welcomed )
                                loginNotificationController.state |= LoginNotificationController.State.CONNECTED;

                        }
                        break;
                    case HudStatus.IN_GAME:
                        mButtonExit.gameObject.SetActive( true );
                        setExitButtonLabel( Dictio.ME.Get( "exit" ).ToUpper() );
                        loginNotificationController?.gameObject.SetActive( false );
                        // While in game, the tournament panel is moved to (-340, -950) before it
                        // is refreshed.
                        mTournamentPanel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3( -340f, -950f );
                        mTournamentPanel.UpdateTourneyPanel();
                        mHudPowerDisplayController.SetStatus( false );
                        break;
                    case HudStatus.SECONDARY:
                        mButtonExit.gameObject.SetActive( true );
                        loginNotificationController?.gameObject.SetActive( false );
                        // In a secondary screen the same button reads the localized "close" text,
                        // and ExitHandler releases that screen.
                        setExitButtonLabel( Dictio.ME.Get( "close" ).ToUpper() );
                        break;
                }
            }
        }

        /// <summary>
        /// Writes straight to the Text component of the exit button's "Text" child, the same one
        /// that SetCustomExitHandler reads.
        /// </summary>
        private void setExitButtonLabel( string value ) {
            mButtonExit.transform.FindChild( "Text" ).transform.gameObject.GetComponent<Text>().text = value;
        }

        public bool CheckStartup { get; private set; }

        #endregion

        public void Show() => gameObject.SetActive( true );

        public void Hide() => gameObject.SetActive( false );

        /// <summary>
        /// The animate flag is passed on, and HudStatsDisplay only animates when the new coin count
        /// is higher than the last one shown.
        /// </summary>
        public void UpdateHudValues(int powers, int coins, bool animate = true) {
            mHudPowerDisplayController.UpdatePowers(powers, animate);
            mHudStatsDisplayController.UpdateStats(coins, animate);
        }

        public void UpdateCollectablesValues(int powers, int coins, bool ignoreUpdateView) {
            mHudPowerDisplayController.UpdatePowersCollectables(powers, ignoreUpdateView);
            mHudStatsDisplayController.UpdateCollectables(coins, ignoreUpdateView);
        }

        /// <summary>
        /// A negative argument lowers the total, and any result below zero is clamped by the
        /// integrity check.
        /// </summary>
        public void LockMoney( int coins ) {
            if ( CheckStartup ) return;
            LockedMoney += coins;
            CheckLockedMoneyIntegrity();
        }

        /// <summary>
        /// Example: with LockedMoney at 50, UnlockMoney(80) gives -30, which
        /// CheckLockedMoneyIntegrity logs and resets to 0.
        /// </summary>
        public void UnlockMoney( int coins ) {
            if ( CheckStartup ) return;
            LockedMoney -= coins;
            CheckLockedMoneyIntegrity();
        }
        /// <summary>
        /// Clears all locked coins before asking the HUD services for a refresh with their default
        /// arguments.
        /// </summary>
        public void FlushStats() {
            if ( CheckStartup ) return;
            LockedMoney = 0;
            ZENMERIAHudServices.ME.updateStats();
        }

        /// <summary>
        /// Makes the error log fire only the first time a negative value is found, while the plain
        /// log fires every time.
        /// </summary>
        private bool everPrintIntegrity = false;
        public void CheckLockedMoneyIntegrity() {
            if ( CheckStartup ) return;
            if ( LockedMoney < 0 ) {
                com.zalrotor.airong.utils.Utils.log( "Hud.ME.coinLockedValue: " + LockedMoney );
                LockedMoney = 0;
                if ( !everPrintIntegrity )
                    com.zalrotor.airong.utils.Utils.logError( "Hud.ME.LockedMoney" );
                everPrintIntegrity = true;
            }
        }

        #region Menu

        /// <summary>
        /// Opens the settings menu on the MenuScreen child that Initiate attached.
        /// </summary>
        private void MenuHandler() {
            if ( locked ) return;
            SoundController.ME.PlayFx( CommonAssetController.ME.GetAsset<AudioClip>( "botao_v2" ) );
            mSettingsController.OpenMenu();
        }

        #endregion

        public void notifyJackpots( Jackpots jackpot ) {

        }
    }
}
