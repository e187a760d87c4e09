/*
 * Shows a localized quit confirmation with two buttons. Exit calls Application.Quit, while Cancel
 * and the device back action release the CONFIRM_QUIT popup.
 */
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using com.zalrotor.zenmeria.domain.navigation;
using Object = UnityEngine.Object;

namespace com.zalrotor.zenmeria.components.popup.confirmquit
{
	public class ConfirmQuitPopup : Popup
	{
		public override void Initiate(Carry carry) {
			GameObject holder = transform.FindChild("PopupHolder").gameObject;
				
			ZalrotorText title = holder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
			title.text = Dictio.ME.Upper("attention");

			ZalrotorText text = AddTextField(new Vector2(480, 250), Dictio.ME.Get("quitapp"), "HindBold");
			RectTransform txtPos = text.GetComponent<RectTransform>();
			txtPos.anchoredPosition = new Vector2(-0.0f, 25f);

			GenericButton buttonExit = AddGenericButton(GenericButton.ButtonColor.GREEN, 
															Dictio.ME.Upper("exit"));
			buttonExit.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -180);
			// Application.Quit is ignored when running inside the Unity Editor, so this button
			// only takes effect in a built player.
			buttonExit.AddDownEvent(Application.Quit);
			buttonExit.Enable();
			
			GenericButton buttonCancel = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("cancel"));
			buttonCancel.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100, -180);
			buttonCancel.AddDownEvent(ClosePopup);
			buttonCancel.Enable();
			
			// Back behaves like Cancel, so the back key never quits the app.
			AndroidButtonsController.RegisterBackAction(ClosePopup);
		}

		private void ClosePopup()
		{
			NavigatorServices.MEE.releasePopup(Screens.CONFIRM_QUIT);
		}
	}
}
