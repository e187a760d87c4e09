/*
 * Supplies a ConfirmQuitPopup component, which the base popup controller creates and initiates
 * with the carry.
 */
using com.zalrotor.zenmeria.components.popup.confirmquit;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
	public class ConfirmQuitPopupController : PopupScreenController
	{
		public override Popup createComp ()
		{
			return gameObject.AddComponent<ConfirmQuitPopup> ();
		}
	}
}
