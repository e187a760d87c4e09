/*
 * Builds an update-notice popup from localized Dictio strings, sizing the holder to 600 by 430 and
 * placing a yellow update button at y -120 below the text. The Carry argument is ignored. Clicking
 * the button opens a store page through Application.OpenURL. Nothing here releases the popup, so
 * it stays open after the click.
 */
using com.zalrotor.airong.utils;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.domain.domain.dictio;

namespace com.zalrotor.zenmeria.components.popup.version
{
    
    public class VersionInfoPopup : Popup
    {

        GameObject mHolder;

        public override void Initiate(Carry carry)
        {
            mHolder = transform.FindChild("PopupHolder").gameObject;

            mHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 430);

            ZalrotorText title = mHolder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            title.text = Dictio.ME.Get("updatenotificationtitle");

            ZalrotorText text = AddTextField(new Vector2(500,50), Dictio.ME.Get("updatenotification"), "HindMedium",0x431302);
            text.transform.localPosition = new Vector3(0, 0, 0);

            GenericButton button = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("update"));
            button.transform.localPosition = new Vector3(0, -120, 0);
            button.AddClickEvent(delegate {
                Application.OpenURL("market://details?id=com.example.bingoapp");
                
            });
            button.Enable(true);


        }

    }
}
