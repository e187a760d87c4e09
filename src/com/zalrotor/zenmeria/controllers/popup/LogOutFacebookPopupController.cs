/*
 * Supplies a LogOutFacebookPopup component, which the base popup controller creates and initiates
 * with the carry.
 */
using com.zalrotor.zenmeria.components.popup.logoutfacebook;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
	public class LogOutFacebookPopupController : PopupScreenController
	{

		public override Popup createComp ()
		{
			return gameObject.AddComponent<LogOutFacebookPopup> ();
		}
	}
}
