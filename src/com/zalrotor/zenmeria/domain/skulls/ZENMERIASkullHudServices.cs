/*
 * Implements the HUD notification interfaces. Only the welcome notification does any work,
 * forwarding to the main and engine singletons. Every other callback has an empty body, so calls
 * to it leave the HUD unchanged. The three flags are auto-properties with no logic attached.
 */
using System.Collections.Generic;

using com.zalrotor.airong.views;

using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.inboxx;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.products;
using com.zalrotor.domain.domain.optins;

using com.zalrotor.domain.navigation;

using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.jackpots;
using com.zalrotor.zenmeria.domain.level;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.domain.products.facebook;
using com.zalrotor.zenmeria.domain.products.mobile;

using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.skulls.speed.screens;


namespace com.zalrotor.zenmeria.domain.skulls
{
	public class ZENMERIASkullHudServices : MyHudServices , HudServices
	{
		/// <summary>
		/// Setting these properties triggers nothing inside this class, and their values are not
		/// read by any method here.
		/// </summary>
		public bool IsNotifiable{get;set;}
        public bool storeAvailable{get;set;}
        public bool locked {get;set;}

        public void notifySignUp(SignUp signUp) {

        }

        /// <summary>
        /// Notifies ZENMERIAMain first and then ZENMERIAEngine. Neither receives the welcome object
        /// or the reload flag.
        /// </summary>
        public void notifyWelcome(MWelcome welcome, bool reload) {
            com.zalrotor.zenmeria.main.ZENMERIAMain.ME.notifyWelcome();

            com.zalrotor.zenmeria.main.ZENMERIAEngine.ME.notifyWelcome();
        }

        /// <summary>
        /// Network state changes are accepted and ignored here.
        /// </summary>
        public void notifyNetworkOff() {

        }

        public void notifyNetworkOn() {

        }

        public void notifyTimeout(Timeout timeout) {

        }

        public void notifyCredentialDispatchReply(CredentialDispatchReply dispatchReply) {

        }

        public void notifyCredentialVerifyReply(
            CredentialVerifyReply validateReply,
             bool promptForReplace, bool willReplace) {

        }

        public void notifyEmailDispatched(CredentialDispatchReply dispatched) {

        }

        public void notifyBlocked(Blocked blocked) {

        }

        public void notifyVersionInfo(VersionInfo vinfo) {

        }

        public void notifyReverseStatsList(ReverseStatsList reverseStatsList) {

        }

        public void notifyInboxxMessages(InboxxMessages inboxxMessages) {

        }

        public void notifyFanpageLike(FanpageLike fanpageLike) {

        }

        /// <summary>
        /// Errors reaching this callback are discarded without being shown.
        /// </summary>
        public void notifyError(ErrorDto error) {

        }

        public void notifyJackpots(Jackpots jackpot) {

        }

        public void notifyLevelUpSession(LevelUpSession session) {

        }

        public void notifyXp(int xp) {

        }

        public void closeSkinScreen() {

        }

        public void setExitHandler(UnityEngine.Events.UnityAction handler) {

        }

        public void addHolder(Holder holder) {

        }

        public void clearHolders() {

        }

        public void startTransientPayout(int powers, int coins) {

        }

        public void collectTransientPayout(int powers, int coins) {

        }

        public void clearTransientPayout() {

        }

        public void updateStats() {

        }

        public void updateStats(bool animate) {

        }

        public void rerunCards() {

        }

        public void showEnergyInstructions() {

        }

        public void hideEnergyInstructions() {

        }

        /// <summary>
        /// Payment outcome callbacks return without any HUD change, whatever the product or reason
        /// passed.
        /// </summary>
        public void notifyPaymentPostFailed(Product product) {

        }

        public void notifyPaymentValidationStarted(Product product) {

        }

        public void notifyPaymentPreFailed(
            Product product, string reason) {

        }

        public void notifyPaymentValidated(Product product) {

        }

        public void notifyPaymentPendingValidated(Product product) {

        }

        /// <summary>
        /// The loaded product list is not stored or displayed by this class.
        /// </summary>
        public void notifyProductsLoaded(List<Product> products) {
        }


        /// <summary>
        /// Both flags default to false, and the body ignores them either way.
        /// </summary>
        public void changePowerStats(bool forceEnable = false, bool forceDisable = false){}


        /// <summary>
        /// customText defaults to an empty string, and neither it nor the handler is kept.
        /// </summary>
        public void SetCustomExitHandler(UnityEngine.Events.UnityAction handler, string customText = "")
        {
            
        }

        public void removeCustomExitHandler()
        {
            
        }

    }
}
