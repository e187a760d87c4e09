/*
 * Supplies a VersionInfoPopup component, which the base popup controller creates and initiates
 * with the carry.
 */
using com.zalrotor.zenmeria.components.popup.version;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
    public class VersionInfoPopupController : PopupScreenController
    {
        public override Popup createComp()
        {
            return gameObject.AddComponent<VersionInfoPopup>();
        }
    }
}
