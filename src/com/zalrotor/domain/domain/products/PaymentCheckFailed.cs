/*
 * Reply for a payment whose check failed. The stream carries a product id string, which is
 * resolved to a MobProduct through PaymentsController.ME.services.
 */
using AMF;
using com.zalrotor.domain.domain.products.mobile;

namespace com.zalrotor.domain.domain.products
{
    public class PaymentCheckFailed : ReplyDto
    {
        public MobProduct product { get; private set; }

        public override void ReadExternal(IDataInput input)
        {
            product = (MobProduct) (object) PaymentsController.ME.services.fromId(input.Read<string>());
        }
    }
}
