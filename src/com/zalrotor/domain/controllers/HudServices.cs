/*
 * The contract the game's HUD implements so the domain layer can report server replies, connection
 * changes, stat and payout updates and each step of a store purchase;
 * DomainFactory.createHudServices supplies it.
 */
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.optins;
using com.zalrotor.domain.domain.products;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.valdedex;
using System.Collections.Generic;

namespace com.zalrotor.domain.controllers
{
	// What the domain layer tells the game's HUD: server replies, network state, stats and payments.
	public interface HudServices
	{
		void notifySignUp(SignUp signUp);
		void notifyWelcome(MWelcome welcome, bool reload);
		void notifyTimeout(Timeout timeout);
		void notifyBlocked(Blocked blocked);
		void notifyVersionInfo(VersionInfo vinfo);
		void notifyCredentialDispatchReply(CredentialDispatchReply dispatchReply);
		void notifyCredentialVerifyReply(CredentialVerifyReply validateReply, bool promptForReplace, bool willReplace);
		void notifyNetworkOff();
		void notifyNetworkOn();
		void notifyError(ErrorDto error);
		void notifyInboxxMessages(InboxxMessages inboxxMessages);
		void notifyReverseStatsList(ReverseStatsList reverseStatsList);
		/// <summary>
		/// Called by FanpageLike.Command after it stores the offer as FanpageLike.ME.
		/// </summary>
		void notifyFanpageLike(FanpageLike fanpageLike);

		void addHolder(Holder holder);
		void clearHolders();
		void startTransientPayout(int powers, int coins);
		void collectTransientPayout(int powers, int coins);
		void clearTransientPayout();
		void updateStats();
		void updateStats(bool animate);
		void rerunCards();
		void showEnergyInstructions();
		void hideEnergyInstructions();

		/// <summary>
		/// PaymentsController calls these: ProductsLoaded from request, PreFailed with
		/// USER_CANCELLED when the engine returns no transaction id, ValidationStarted before the
		/// payment goes to the server, then Validated, PendingValidated or PostFailed when the
		/// server answers.
		/// </summary>
		void notifyProductsLoaded(List<Product> products);
		void notifyPaymentPreFailed(Product product, string reason);
		void notifyPaymentValidationStarted(Product product);
		void notifyPaymentPostFailed(Product product);
		void notifyPaymentValidated(Product product);
		void notifyPaymentPendingValidated(Product product);
	}
}
