/*
 * Supplies an InsufficientStatsPopup component, which the base popup controller creates and
 * initiates with the carry.
 */
using com.zalrotor.zenmeria.components.popup.insufficientstats;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
    public class InsufficientStatsPopupController : PopupScreenController
    {
        public override Popup createComp()
        {
            return gameObject.AddComponent<InsufficientStatsPopup>();
        }
    }
}
