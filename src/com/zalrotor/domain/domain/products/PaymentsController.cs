/*
 * initiate must be called first: it stores the game's ProduceServices and asks it for the payment
 * engine, which request, initiatePayment and Execute all rely on. A purchase runs engine.purchase
 * and, once a transaction id comes back, sends a SimpleMobPayment to the login server; the
 * server's answer returns through Execute.
 */
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.products.mobile;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.products
{
	// The store's payments: the platform's engine buys the product, the login server checks the payment and
	// answers it back validated (SimpleMobPayment), failed (PaymentCheckFailed) or to consume (PaymentPendingToConsume).
	public class PaymentsController : RemoteCommand
	{
		public static readonly PaymentsController ME = new PaymentsController();

		public const string USER_CANCELLED = "UserCancelled";

		private PaymentEngine engine;

		private PaymentsController() { }

		public ProduceServices services { get; private set; }

		private static HudServices hud => DomainContext.ME.hudServices;

		public void initiate(ProduceServices services)
		{
			this.services = services;
			engine = services.createPaymentEngine();
		}

		public void request()
		{
			hud.notifyProductsLoaded(services.all());
		}

		public void initiatePayment(Product product)
		{
			engine.purchase(product, transactionId => {
				// A null id is always reported as the player cancelling, whatever the store's
				// reason.
				if (transactionId == null)
				{
					hud.notifyPaymentPreFailed(product, USER_CANCELLED);
					return;
				}
				hud.notifyPaymentValidationStarted(product);
				LoginDataSource.ME.Send(new SimpleMobPayment(product, transactionId));
			});
		}

		public void Execute(Dto dto)
		{
			// Of the three answers, only SimpleMobPayment grants the product's money;
			// PaymentPendingToConsume only consumes the store purchase, and any other Dto is
			// ignored.
			if (dto is SimpleMobPayment payment)
			{
				engine.consume(payment.transactionId);
				new CollectableMoney(payment.product.money).collect();
				hud.notifyPaymentValidated(payment.product);
			}
			else if (dto is PaymentPendingToConsume pending)
			{
				engine.consume(pending.transactionId);
				hud.notifyPaymentPendingValidated(pending.product);
			}
			else if (dto is PaymentCheckFailed failed)
			{
				hud.notifyPaymentPostFailed(failed.product);
			}
		}
	}
}
