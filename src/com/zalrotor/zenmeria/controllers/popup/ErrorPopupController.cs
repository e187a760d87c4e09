/*
 * Supplies an ErrorPopup component, which the base popup controller creates and initiates with the
 * carry.
 */
using com.zalrotor.zenmeria.components.popup.error;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
    public class ErrorPopupController : PopupScreenController
    {
        public override Popup createComp()
        {
            return gameObject.AddComponent<ErrorPopup>();
        }
    }
}
