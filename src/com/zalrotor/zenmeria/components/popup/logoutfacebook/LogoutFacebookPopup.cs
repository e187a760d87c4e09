/*
 * Builds the log-out confirmation: a title, an 80 by 80 icon, a message sized to 80% of the popup
 * width, and Yes/No buttons. Both buttons and the back action release the LOGOUT_FACEBOOK popup.
 */
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using com.zalrotor.zenmeria.domain.navigation;
using Object = UnityEngine.Object;

namespace com.zalrotor.zenmeria.components.popup.logoutfacebook
{
	public class LogOutFacebookPopup : Popup
	{
		public override void Initiate(Carry carry) {
			GameObject holder = transform.FindChild("PopupHolder").gameObject;				
			ZalrotorText title = holder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
			title.text = Dictio.ME.Upper("logoutFacebookPopupTitle");

			// The image comes from CommonAssetController, so that asset must be loaded before this
			// popup opens.
			ZalrotorImage image = AddImage(CommonAssetController.ME, 
												"facebook_popup", 
												true);
			image.image.rectTransform.sizeDelta = new Vector2(80f, 80f);
			image.image.rectTransform.localPosition = new Vector2(0, 100f);

			ZalrotorText text = AddTextField(new Vector2(Size.x * 0.8f, 100f), 
													Dictio.ME.Get("logoutFacebookPopupMsg"), 
													"HindBold");
			text.GetComponent<RectTransform>().localPosition = new Vector2(0, -22f);

			// The buttons sit symmetrically at minus and plus one sixth of the popup width, near
			// its bottom. For a 600 by 430 popup this gives x of -100 and 100, and y of -163.4.
			float halfPosX = -(Size.x / 6f);
			float halfPosX2 = -halfPosX;

			float posY = Size.y * -0.38f;

			GenericButton buttonYes = AddGenericButton(GenericButton.ButtonColor.GREEN,
															Dictio.ME.Upper("yes"));
			buttonYes.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(halfPosX, posY);
			// Yes releases the popup through an inline lambda, the same navigator call ClosePopup
			// makes.
			buttonYes.AddDownEvent(() => 
			{
				NavigatorServices.MEE.releasePopup(Screens.LOGOUT_FACEBOOK);
			});
			buttonYes.Enable();

			GenericButton buttonNo = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("no"));
			buttonNo.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(halfPosX2, posY);
			buttonNo.AddDownEvent(ClosePopup);
			buttonNo.Enable();
			
			AndroidButtonsController.RegisterBackAction(ClosePopup);
		}

		private void ClosePopup()
		{
			NavigatorServices.MEE.releasePopup(Screens.LOGOUT_FACEBOOK);
		}
	}
}
