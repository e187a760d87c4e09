/*
 * Supplies an InboxPopup component, which the base popup controller creates and initiates with the
 * carry.
 */
using com.zalrotor.zenmeria.components.popup.inbox;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
	public class InboxPopupController : PopupScreenController
	{

		public override Popup createComp ()
		{
			return gameObject.AddComponent<InboxPopup> ();
		}
	}
}
