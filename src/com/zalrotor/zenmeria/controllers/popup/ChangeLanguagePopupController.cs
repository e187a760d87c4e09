/*
 * Supplies a ChangeLanguagePopup component, which the base popup controller creates and initiates
 * with the carry.
 */
using com.zalrotor.zenmeria.components.popup.changelanguage;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
    public class ChangeLanguagePopupController : PopupScreenController
    {
        public override Popup createComp()
        {
            return gameObject.AddComponent<ChangeLanguagePopup>();
        }
    }
}
