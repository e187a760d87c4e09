/*
 * Reply for a payment that is still waiting to be consumed. It reads a product id, resolves it to
 * a MobProduct, and then reads the transaction id; the sender must write them in that same order.
 */
using AMF;
using com.zalrotor.domain.domain.products.mobile;

namespace com.zalrotor.domain.domain.products
{
    public class PaymentPendingToConsume : ReplyDto
    {
        public MobProduct product { get; private set; }
        public string transactionId;
        public override void ReadExternal(IDataInput input)
        {
            product = (MobProduct) (object) PaymentsController.ME.services.fromId(input.Read<string>());
            transactionId = input.Read<string>();
        }
    }
}
