/*
 * Shows a purchase failure message with an OK button that releases the PAYMENT_ERROR popup. A
 * carry whose first item is the string UserCancelled switches the title and message to the
 * cancelled-purchase texts.
 */
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.zenmeria.domain.navigation;
using Object = UnityEngine.Object;

namespace com.zalrotor.zenmeria.components.popup.payment
{
	public class PaymentErrorPopup : Popup 
	{
		private GameObject 		mHolder;
		private GenericButton	buttonOk;
		private ZalrotorText		labelTryagain;

		public override void Initiate(Carry carry) {
			string titleDictio = Dictio.ME.Get("purchasefail");
            string messageDictio = Dictio.ME.Get("purchasetrylater");
            
            // The null checks let callers open this popup without a carry; in that case, or for
            // any other first item, the generic failure texts stay.
            if (carry != null && carry.carry[0] != null && ((string)carry.carry[0]) == "UserCancelled")
            {
                titleDictio = Dictio.ME.Get("purchaseUserCancelledTitle");
                messageDictio = Dictio.ME.Get("purchaseUserCancelled");
            }
            
			mHolder = transform.FindChild("PopupHolder").gameObject;
			// The holder is resized to 600 by 430 before the title, button and text are placed
			// inside it.
			mHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 430);

			ZalrotorText title = mHolder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
			title.text = titleDictio;

			Image panel = mHolder.transform.FindChild("Background").gameObject.GetComponent<Image>();
			panel.color = ColorUtils.ColorHEX(0xABCCC2);

			buttonOk = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("ok"));
			// The OK button and the message are positioned in the holder's local space: OK at y
			// -140, the text at y 30.
			buttonOk.transform.localPosition = new Vector3(0, -140, 0);
			buttonOk.AddDownEvent(closeClickHandler);
			buttonOk.Enable(false);

			labelTryagain = AddTextField(new Vector2(500, 200),
                                  messageDictio,
				                  "HindBold",
				                  0x431302);
			labelTryagain.transform.localPosition = new Vector3(0, 30, 0);
		}

		private void closeClickHandler() {
			NavigatorServices.MEE.releasePopup(Screens.PAYMENT_ERROR);
		}
	}
}
