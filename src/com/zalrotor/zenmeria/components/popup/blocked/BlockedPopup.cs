/*
 * Builds a localized blocked-content notice from the prefab: a title on the Title child, a message
 * field and a close button. The button and the device back action both release the BLOCKED popup.
 */
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using com.zalrotor.zenmeria.domain.navigation;
using Object = UnityEngine.Object;

namespace com.zalrotor.zenmeria.components.popup.blocked
{
	public class BlockedPopup : Popup 
	{
		public override void Initiate(Carry carry) {
			// The prefab must contain PopupHolder with a Title child, or gameObject on the null
			// lookup throws.
			GameObject holder = transform.FindChild("PopupHolder").gameObject;

			ZalrotorText title = holder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
			title.text = Dictio.ME.Upper("ops");

			ZalrotorText text = AddTextField(new Vector2(500, 50), 
													Dictio.ME.Upper("blockedcontent"), 
													"HindMedium", 
													0x431302);
			text.transform.localPosition = new Vector3(0, 110, 0);

			GenericButton buttonClose = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("close"));
			buttonClose.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -175);
			buttonClose.AddClickEvent(ClosePopup);
			buttonClose.Enable();	
			
			// Back-button handling reuses ClosePopup, so it behaves exactly like the close button.
			AndroidButtonsController.RegisterBackAction(ClosePopup);
		}

		private void ClosePopup()
		{
			NavigatorServices.MEE.releasePopup(Screens.BLOCKED);
		}
	}
}
