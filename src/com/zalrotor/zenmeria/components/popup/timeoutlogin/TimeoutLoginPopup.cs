/*
 * Builds a fixed timeout-login popup: a title and a body with literal placeholder text, and a
 * green OK button. The button releases the popup under the TIMEOUT_LOGIN screen key. The Carry
 * argument is not read, so Initiate runs the same way when it is null.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.domain.domain.dictio;

namespace com.zalrotor.zenmeria.components.popup.timeoutlogin
{
    public class TimeoutLoginPopup : Popup
    {

        public override void Initiate(Carry carry)
        {

            GameObject mHolder = transform.FindChild("PopupHolder").gameObject;
            ZalrotorText title = mHolder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            title.text = "TITLE";
            ZalrotorText text = AddTextField(new Vector2(480, 250), "Text", "HindBold");
            RectTransform textRectTransform = text.GetComponent<RectTransform>();
            textRectTransform.anchoredPosition = new Vector2(-0, 25);

            GenericButton button = AddGenericButton(GenericButton.ButtonColor.GREEN, Dictio.ME.Upper("ok"));
            RectTransform rectTransform = button.gameObject.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(0, -180);
            // The release is registered on the button's up event, whereas ReversePopup uses the
            // down event.
            button.AddUpEvent(delegate {
                NavigatorServices.MEE.releasePopup((NonPrimaryScreen)Screens.TIMEOUT_LOGIN);

            });
            button.Enable(true);

        }
    }
}
