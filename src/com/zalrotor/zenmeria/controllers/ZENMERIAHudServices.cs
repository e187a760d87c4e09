/*
 * Singleton services that react to server, login, store and HUD events by driving the login screen
 * controller, navigator screens, the Hud and the store tabs. The isNotifiable flag is shared
 * state: while it is off, inbox and fan page popups are held in notifyItems, and they are replayed
 * when the flag is set true. The round controller turns the flag off at round start and on in the
 * interval state. Login notices that must open the login screen wait on the common-assets
 * semaphore first. The stats part combines main stats, pending holders and one transient payout to
 * compute the HUD and collectable values.
 */
using System.Collections.Generic;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.fb;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.optins;
using com.zalrotor.domain.domain.products;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.components.hud;
using com.zalrotor.zenmeria.components.popup.store;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.main.games;
using com.zalrotor.zenmeria.platforms;
using com.zalrotor.zenmeria.remoting;
using com.zalrotor.zenmeria.stats;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace com.zalrotor.zenmeria.controllers {
    public class ZENMERIAHudServices : MyHudServices, HudServices {
        /// <summary>
        /// Single shared instance. The constructor is protected, so callers reach these services
        /// through ME.
        /// </summary>
        public static MyHudServices ME = new ZENMERIAHudServices();

        /// <summary>
        /// Gates popups. While false, inbox and fan page notices are stored in notifyItems instead
        /// of being shown, and jackpot updates are dropped.
        /// </summary>
        protected bool isNotifiable = false;
        public bool IsNotifiable {
            get { 
                return isNotifiable;
            }
            set { 
                isNotifiable = value;
                // Setting true replays each queued popup with its stored Carry and then empties
                // the queue, so nothing is shown twice. Setting false only stores the flag.
                if (isNotifiable)
                {
                    foreach (var item in notifyItems)
                        item.Key.trigger(item.Value);
                    notifyItems.Clear();
                }
            }
        }
        public bool storeAvailable {
            get; set;
        }
        /// <summary>
        /// Keyed by screen, so a later notice of the same kind overwrites an earlier unshown one.
        /// Only the latest inbox payload survives until the flag turns on.
        /// </summary>
        protected readonly Dictionary<PopupScreen, Carry> notifyItems = new Dictionary<PopupScreen, Carry>();

        protected ZENMERIAHudServices() {

        }

        #region IServices

        public void notifySignUp(SignUp signUp)
        {
            // The login screen is triggered inside the semaphore callback so that it opens only
            // after common assets are available.
            ZENMERIAContext.ME.COMMONASSETS_LOADED_SEMAPHORE.acquire(delegate {
                Screens.LOGIN.trigger(new Carry(null, signUp), 7);
            });
        }

        public void notifyWelcome(MWelcome welcome, bool reload) {
            // A reload rebuilds navigation. Otherwise only the secondary login screen is released.
            // After that the Facebook status check runs only for identities with Facebook linked,
            // followed by push setup and the main and engine welcome handlers, in that order.
            if (reload)
                NavigatorServices.MEE.reload();
            else
                NavigatorServices.MEE.releaseSecondary(Screens.LOGIN);

            if (CredentialsServices.ME.identity != null && CredentialsServices.ME.identity.hasFacebook) {
                FBController.ME.checkLoggedInStatus();
            }

            com.zalrotor.domain.domain.push.PushController.ME.initiate();

            ZENMERIAMain.ME.notifyWelcome();
            ZENMERIAEngine.ME.notifyWelcome();
        }

        public void notifyCredentialDispatchReply(CredentialDispatchReply dispatchReply) {
            // Requires an existing login screen controller and throws ZalrotorException otherwise.
            // Flags are OR-ed in, so any earlier state flags stay set.
            if (controllers.login.LoginScreenController.ME == null)
                throw new ZalrotorException();

            if (dispatchReply.dispatched)
            {
                controllers.login.LoginScreenController.ME.state |= controllers.login.LoginScreenStates.State.CODE;
            }
            else
            {
                controllers.login.LoginScreenController.ME.state |= controllers.login.LoginScreenStates.State.FAILED;
                // On failure the FAILED flag is added and the screen is given the server's reason
                // for the display.
                controllers.login.LoginScreenController.ME.updateFailState(dispatchReply.undispatchReason);
            }
        }

        public void notifyCredentialVerifyReply(CredentialVerifyReply validateReply, bool promptForReplace, bool willReplace) {
            // Branches in priority order. An unverified code adds FAILED and shows the remaining
            // tries. A replace prompt adds REPLACE. From settings without replacement, a
            // not-allowed status is shown and the method returns early. Every other path continues
            // to the final block.
            if (controllers.login.LoginScreenController.ME == null)
                throw new ZalrotorException();

            if (!validateReply.verified)
            {
                Utils.print("NOT VERIFIED");
                controllers.login.LoginScreenController.ME.state |= controllers.login.LoginScreenStates.State.FAILED;
                controllers.login.LoginScreenController.ME.updateCodeFailed(validateReply.remainingTentatives);
            }
            else if (promptForReplace)
            {
                // Origin strings choose the screen. From the lobby, a replace prompt shows the
                // not-allowed status with false; anywhere else it shows the replace status. A
                // lobby UID verification also drops the local Facebook token.
                var isLobby = LoginController.ME.origin == "LOBBY";
                controllers.login.LoginScreenController.ME.state |= controllers.login.LoginScreenStates.State.REPLACE;
                if (isLobby)
                    controllers.login.LoginScreenController.ME.setNotAllowedStatus(false);
                else
                    controllers.login.LoginScreenController.ME.setReplaceStatus();

                if (isLobby && validateReply.type == "UID")
                    com.zalrotor.domain.domain.fb.FBController.ME.ClearLocalAccessToken();
            }
            else if (!willReplace)
            {
                if (LoginController.ME.origin == "SETTINGS")
                {
                    Utils.print("SHOULD NOT SIGN IN - REPLACE ONLY");
                    // From settings the flow only replaces. If the server says this identity
                    // should sign in instead, not-allowed is shown with true. Otherwise
                    // not-allowed is shown naming the credential method.
                    if (validateReply.shouldSignIn) {
                        controllers.login.LoginScreenController.ME.state |= controllers.login.LoginScreenStates.State.REPLACE;
                        controllers.login.LoginScreenController.ME.setNotAllowedStatus(true);
                    } else {
                        // Maps the credential type to a display label, and unknown types keep the
                        // empty label. For example, PHONE gives SMS, and UID gives Facebook and
                        // also clears the local token.
                        string methodName = "";
                        switch (validateReply.type) {
                            case "UID":
                                methodName = "Facebook";
                                com.zalrotor.domain.domain.fb.FBController.ME.ClearLocalAccessToken();
                                break;
                            case "EMAIL":
                                methodName = "Email";
                                break;
                            case "PHONE":
                                methodName = "SMS";
                                break;
                        }
                        controllers.login.LoginScreenController.ME.state |= controllers.login.LoginScreenStates.State.REPLACE;
                        controllers.login.LoginScreenController.ME.setNotAllowedStatus(false, methodName);
                    }
                    return;
                }
            }

            // This block is reached by every branch except the settings one, which returned. A
            // replacement wipes local storage. Otherwise the login screen closes only if its state
            // carries the TIMEOUT flag.
            if (willReplace)
            {
                ZalrotorSingleton<ZalrotorLocalStorage>.ME.Reset();
            }
            else
            {
                if (controllers.login.LoginScreenController.ME.state.HasFlag(controllers.login.LoginScreenStates.State.TIMEOUT))
                    NavigatorServices.MEE.releaseSecondary(Screens.LOGIN);
            }
        }

        public void notifyTimeout(Timeout timeout) {
            // A null timeout yields a null identity list, and that null is still passed to
            // UpdateAccountList.
            List<Identity> identities = timeout?.goodIdentities;
            // With no login screen controller, the screen is triggered after common assets load
            // and is filled inside the callback. State is assigned rather than OR-ed, so TIMEOUT
            // replaces any earlier flags.
            if (!controllers.login.LoginScreenController.ME)
            {
                ZENMERIAContext.ME.COMMONASSETS_LOADED_SEMAPHORE.acquire(delegate {
                    Screens.LOGIN.trigger(7);
                    controllers.login.LoginScreenController.ME.state = controllers.login.LoginScreenStates.State.TIMEOUT;
                    controllers.login.LoginScreenController.ME.updateTimeout(timeout);
                    controllers.login.LoginScreenController.ME.UpdateAccountList(identities);
                });
            }
            else
            {
                controllers.login.LoginScreenController.ME.state = controllers.login.LoginScreenStates.State.TIMEOUT;
                controllers.login.LoginScreenController.ME.updateTimeout(timeout);
                controllers.login.LoginScreenController.ME.UpdateAccountList(identities);
                // Only when the screen already exists are the Facebook, email and SMS options
                // hidden; the freshly opened path leaves them as they are.
                controllers.login.LoginScreenController.ME.objects.facebook.SetActive(false);
                controllers.login.LoginScreenController.ME.objects.email.SetActive(false);
                controllers.login.LoginScreenController.ME.objects.sms.SetActive(false);
            }
        }

        public void notifyBlocked(Blocked blocked) {
            Utils.print("notifyBlocked: " + blocked);
            // Same pattern as notifyTimeout. BLOCKED is assigned and replaces any previous flags.
            if (!controllers.login.LoginScreenController.ME)
            {
                ZENMERIAContext.ME.COMMONASSETS_LOADED_SEMAPHORE.acquire(delegate {
                    Screens.LOGIN.trigger(7);
                    controllers.login.LoginScreenController.ME.state = controllers.login.LoginScreenStates.State.BLOCKED;
                });
            }
            else
                controllers.login.LoginScreenController.ME.state = controllers.login.LoginScreenStates.State.BLOCKED;
        }

        public void notifyNetworkOff() {
            // Does nothing while a platform dialog is already showing.
            if (PlatformCom.MEE.dialogOn)
                return;

            // With common assets loaded the in-game NETWORK_FAIL popup is used. Before that, only
            // a platform dialog with static dictionary text can be shown.
            if (ZENMERIAMain.ME.commonAssetsLoaded)
            {
                Screens.NETWORK_FAIL.trigger(7, 5, 6);
            }
            else
            {
                Utils.print("NO CONNECTION AND NO COMMON ASSETS");
                ZENMERIAPlatformCom.ME.showDialog("", StaticDictio.ME.Upper("connectionfailed"), StaticDictio.ME.Upper("tryagain"));
            }
        }

        public void notifyNetworkOn() {
            // Queued login and engine requests are sent before the failure popup is released.
            LoginDataSource.ME.sendAllQueued();
            EngineDataSource.ME.sendAllQueued();
            NavigatorServices.MEE.releasePopup(Screens.NETWORK_FAIL);
        }

        public void notifyVersionInfo(VersionInfo vinfo)
        {
            Screens.VERSION_INFO.trigger((Carry)null);
        }

        public void notifyReverseStatsList(ReverseStatsList reverseStatsList) {
            Utils.print("[ZENMERIAHudServices] notifyReverseStatsList: " + reverseStatsList);
            // One REVERSE popup is triggered for each entry in the list.
            foreach (var reverseStats in reverseStatsList.list)
                Screens.REVERSE.trigger(new Carry(reverseStats));
        }

        public void notifyInboxxMessages(InboxxMessages inboxxMessages) {
            // Shows the inbox immediately or queues it for replay when notifications are
            // re-enabled.
            if (isNotifiable)
                Screens.INBOX.trigger(new Carry(inboxxMessages));
            else
                notifyItems[Screens.INBOX] = new Carry(inboxxMessages);
        }

        public void notifyFanpageLike(FanpageLike fanpageLike) {
            if (isNotifiable)
                Screens.FAN_PAGE_LIKE.trigger((Carry)null);
            else
                notifyItems[Screens.FAN_PAGE_LIKE] = null;
        }

        public void notifyError(ErrorDto error) {
            // Same dialog guard as notifyNetworkOff. Before common assets load, the error message
            // string selects the dialog text: MAINTENANCE, NOT_VALIDATED, or the generic error.
            if (PlatformCom.MEE.dialogOn)
                return;
            // if its under the common screens loads, should go to normal error screen
            if (ZENMERIAMain.ME.commonAssetsLoaded)
            {
                Screens.ERROR.trigger(new Carry(error.message), 7, 5, 6);
            }
            else
            {
                switch (error.message) {
                    case "MAINTENANCE":
                        ZENMERIAPlatformCom.ME.showDialog("", StaticDictio.ME.Get("maintenanceMsg"), StaticDictio.ME.Upper("tryagain"));
                        break;
                    case "NOT_VALIDATED":
                        // Uses the static error text when the main dictionary is not loaded. The
                        // button label still comes from Dictio in either case.
                        ZENMERIAPlatformCom.ME.showDialog("", (Dictio.ME.isNull) ? StaticDictio.ME.Get("error") : Dictio.ME.Get("duplicateLoginWarning"), Dictio.ME.Upper("tryagain"));
                        break;
                    default:
                        ZENMERIAPlatformCom.ME.showDialog("", StaticDictio.ME.Get("error"), StaticDictio.ME.Upper("tryagain"));
                        break;
                }
            }
        }

        public void notifyJackpots(domain.jackpots.Jackpots jackpot)
        {
            // Jackpot updates are not queued, so any arriving while notifications are off are
            // lost.
            if (isNotifiable)
            {
                Hud.ME.notifyJackpots(jackpot);
            }
        }

        #endregion

        #region Stats
        /// <summary>
        /// Holders accumulate pending payouts. While any exist, the HUD shows main stats minus the
        /// held totals.
        /// </summary>
        private readonly Holders holders = new Holders();
        /// <summary>
        /// At most one payout may be open at a time. It is null when none is open.
        /// </summary>
        private StatsMoney transientPayout;

        public void addHolder(Holder payout) {
            holders.push(payout);
            updateStats();
        }

        public void clearHolders() {
            // Clearing holders also drops the transient payout, because updateStats throws if a
            // payout remains without holders.
            holders.clear();
            clearTransientPayout();
        }

        public void startTransientPayout(int powers, int coins) {
            // Starting a second transient payout before the first is cleared or collected throws.
            if (transientPayout != null)
                throw new ZalrotorException();

            transientPayout = new StatsMoney(powers, coins);

            updateStats();
        }

        public void collectTransientPayout(int powers, int coins) {
            // Subtracts the collected amounts. When the payout reports nil it is cleared;
            // otherwise either part going negative throws. Example: an open payout of 10 powers
            // and 50 coins, collecting 4 and 20, leaves 6 and 30 and refreshes the HUD.
            transientPayout.powers -= powers;
            transientPayout.coins -= coins;

            if (transientPayout.nil)
                clearTransientPayout();
            else {
                if (transientPayout.powers < 0 || transientPayout.coins < 0)
                    throw new ZalrotorException();
                updateStats();
            }
        }

        public void clearTransientPayout() {
            transientPayout = null;
            updateStats();
        }

        public void updateStats() {
            updateStats(true);
        }

        /// <summary>
        /// With holders, the display equals main stats minus held totals, and the collectables
        /// equal held totals minus what the transient payout still holds. Example: 100 powers, 30
        /// held and 10 still transient gives a display of 70 and collectables of 20. With no
        /// holders, an open transient payout is an error.
        /// </summary>
        public void updateStats(bool animate) {
            if (!holders.empty)
            {
                updateDisplay(ZENMERIAMainStats.ME.powers - holders.powers, ZENMERIAMainStats.ME.coins - holders.coins, animate);
                var dp = holders.powers - (transientPayout?.powers ?? 0);
                var dc = holders.coins - (transientPayout?.coins ?? 0);
                updateCollectables(dp, dc, true);
            }
            else
            {
                if (transientPayout != null)
                    throw new ZalrotorException();
                updateDisplay(ZENMERIAMainStats.ME.powers, ZENMERIAMainStats.ME.coins, animate);
                updateCollectables(0, 0);
            }
        }

        public void rerunCards() {
            Engine.MEE.rerunCards();
        }

        #region IStoreServices
        public void notifyProductsLoaded(List<Product> products)
        {
            // Marks the store usable and runs the store screen's products callback only if both
            // the screen and the callback exist.
            storeAvailable = true;
            StoreScreenController.ME?.callbackProducts?.Invoke();
        }

        public void notifyPaymentPostFailed(Product product)
        {
            // Both failure paths close the wait popup before showing PAYMENT_ERROR. The
            // pre-failure path also passes its reason.
            NavigatorServices.MEE.releasePopup(Screens.PAYMENT_WAIT);
            Screens.PAYMENT_ERROR.trigger((Carry)null);          
        }

        public void notifyPaymentValidationStarted(Product product)
        {
            Screens.PAYMENT_WAIT.trigger((Carry)null);
        }

        public void notifyPaymentPreFailed(Product product, string reason)
        {
            NavigatorServices.MEE.releasePopup(Screens.PAYMENT_WAIT);

            Screens.PAYMENT_ERROR.trigger(new Carry(reason));
        }

        public void notifyPaymentValidated(Product product)
        {
            // The wait popup is closed first. The category string then selects which store tab
            // plays the purchase completion, and any other category throws.
            NavigatorServices.MEE.releasePopup(Screens.PAYMENT_WAIT);

            if(product.categoryy == domain.products.ZENMERIAProductCategory.COINS.ToString())
            {
                StoreScreenController.ME.mChipStoreTab.OnPurchaseComplete(product);
            }
            else if(product.categoryy == domain.products.ZENMERIAProductCategory.POWERS.ToString())
            {
                StoreScreenController.ME.mPowerStoreTab.OnPurchaseComplete(product);

            }
            else
            {
                throw new ZalrotorException("UNKNOW PRODUCT TYPE FOR ANIMATION");
            }
        }

        public void notifyPaymentPendingValidated(Product product)
        {
            // A pending validation only closes the wait popup; no store tab is notified.
            NavigatorServices.MEE.releasePopup(Screens.PAYMENT_WAIT);
        }

        #endregion

        private void updateDisplay(int powers, int coins, bool animate) {
            Hud.ME.UpdateHudValues(powers, coins, animate);
        }

        private void updateCollectables(int powers, int coins, bool ignoreUpdateView = false)
        {
            Hud.ME.UpdateCollectablesValues(powers, coins, ignoreUpdateView);
        }
        #endregion

        #region HudServices
        public void notifyLevelUpSession(LevelUpSession session) {
            // Only this forwarder tolerates a missing game engine. The others here call
            // GameEngine.MEE or Hud.ME directly.
            GameEngine.MEE?.NotifyLevelUpSession(session);
        }
        public void notifyXp(int xp)
        {
            GameEngine.MEE.NotifyXp(xp);
        }

        public void closeSkinScreen() {
            GameEngine.MEE.closeSkinScreen();
        }

        public void setExitHandler(UnityAction handler) {
            // Passes an empty custom text, the same as SetCustomExitHandler's default.
            Hud.ME.SetCustomExitHandler(handler, "");
        }

        public void showEnergyInstructions() {
            Hud.ME.ShowEnergyInstructions();
        }

        public void hideEnergyInstructions() {
            Hud.ME.HideEnergyInstructions();
        }

        public void changePowerStats(bool forceEnable = false, bool forceDisable = false) {
            Hud.ME.mHudPowerDisplayController.ChangeStatus(forceEnable, forceDisable);
        }

        /// <summary>
        /// Proxies the Hud's lock flag. The round controller sets it while a power-up is in
        /// progress.
        /// </summary>
        public bool locked {
            get { return Hud.ME.locked; }
            set { Hud.ME.locked = value; }
        }

        public void SetCustomExitHandler(UnityAction handler, string customText = "") {
            Hud.ME.SetCustomExitHandler(handler, customText);
        }

        public void removeCustomExitHandler() {
            Hud.ME.removeCustomExitHandler();
        }

        #endregion

    }
}
