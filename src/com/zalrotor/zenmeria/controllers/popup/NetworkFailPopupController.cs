/*
 * Supplies a NetworkFailPopup component, which the base popup controller creates and initiates
 * with the carry.
 */
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.components.popup.network;

namespace com.zalrotor.zenmeria.controllers.popup
{
	public class NetworkFailPopupController : PopupScreenController
	{
		public override Popup createComp ()
		{
			return gameObject.AddComponent<NetworkFailPopup>();
		}
	}
}
