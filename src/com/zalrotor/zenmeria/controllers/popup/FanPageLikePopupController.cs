/*
 * Supplies a FanPageLikePopup component, which the base popup controller creates and initiates
 * with the carry.
 */
using com.zalrotor.zenmeria.components.popup.fanpagelike;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
    public class FanPageLikePopupController : PopupScreenController
    {
        public override Popup createComp()
        {
            return gameObject.AddComponent<FanPageLikePopup>();
        }
    }
}
