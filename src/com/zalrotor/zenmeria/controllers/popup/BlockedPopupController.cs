/*
 * Supplies a BlockedPopup component, which the base popup controller creates and initiates with
 * the carry.
 */
using com.zalrotor.zenmeria.components.popup.blocked;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
    public class BlockedPopupController : PopupScreenController
    {
        public override Popup createComp()
        {
            return gameObject.AddComponent<BlockedPopup>();
        }
    }
}
