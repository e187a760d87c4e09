/*
 * Supplies a PaymentErrorPopup component, which the base popup controller creates and initiates
 * with the carry.
 */
using com.zalrotor.zenmeria.components.popup.payment;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
    public class PaymentErrorController : PopupScreenController
    {
        public override Popup createComp()
        {
            return gameObject.AddComponent<PaymentErrorPopup>();
        }
    }
}
