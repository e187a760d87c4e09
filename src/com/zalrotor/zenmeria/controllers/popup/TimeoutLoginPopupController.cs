/*
 * Supplies a TimeoutLoginPopup component, which the base popup controller creates and initiates
 * with the carry.
 */
using com.zalrotor.zenmeria.components.popup.timeoutlogin;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
	public class TimeoutLoginPopupController : PopupScreenController
	{
		public override Popup createComp ()
		{
			return gameObject.AddComponent<TimeoutLoginPopup> ();
		}
	}
}
