/*
 * Supplies a ReversePopup component, which the base popup controller creates and initiates with
 * the carry.
 */
using com.zalrotor.zenmeria.components.popup.reverse;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
	public class ReversePopupController : PopupScreenController
	{
		public override Popup createComp ()
		{
			return gameObject.AddComponent<ReversePopup> ();
		}

	}
}
