/*
 * Builds the error popup from a reason code passed in the carry. It sets the title and background,
 * then shows a localized message for known codes, or an error illustration for anything else (plus
 * the raw code outside production). Unless the code is ZAZARUN, it ends with a reload button that
 * releases the popup and reloads.
 */
using UnityEngine;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.airong.def.screens;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.airong.utils.view;
using UnityEngine.UI;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.domain.optins;
using com.zalrotor.domain.claim;
using com.zalrotor.domain.domain.claims;
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.domain.navigation;

namespace com.zalrotor.zenmeria.components.popup.error
{
    public class ErrorPopup : Popup
    {
        public override void Initiate(Carry carry)
        {
            GameObject popup = transform.FindChild("PopupHolder").gameObject;
            GameObject bg = popup.transform.FindChild("Background").gameObject;
            bg.GetComponent<Image>().color = ColorUtils.ColorHEX(0xABCCC2);
            ZalrotorText title = popup.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            // When Dictio.ME reports isNull the text comes from StaticDictio; the maintenance
            // message and reload label use the same fallback, the two login warnings do not.
            title.text = Dictio.ME.isNull ? StaticDictio.ME.Upper("ops") : Dictio.ME.Upper("ops");            

            // The carry payload must be an object[] whose first element is the reason; with no
            // carry, reason is null and the illustrated fallback branch runs.
            string reason = carry != null ? ((object[])carry.carry)[0].ToString() : null;            

            if (!string.IsNullOrEmpty(reason) && reason == "MAINTENANCE")
            {
                    ZalrotorText msg = AddTextField(new Vector2(500,200), Dictio.ME.isNull ? StaticDictio.ME.Get("maintenanceMsg") : Dictio.ME.Get("maintenanceMsg"), "HindMedium", 0x431302);                    
                    msg.transform.localPosition = new Vector3(0, 20, 0);
            }
            else if (!string.IsNullOrEmpty(reason) && reason == "NOT_VALIDATED")
            {
                // NOT_VALIDATED and FB_ACCESS_TOKEN both show the duplicate-login warning at the
                // same position.
                ZalrotorText msg = AddTextField(new Vector2(500, 200), Dictio.ME.Get("duplicateLoginWarning"), "HindMedium", 0x431302);
                msg.transform.localPosition = new Vector3(0, 20, 0);
            }
            else if (!string.IsNullOrEmpty(reason) && reason == "FB_ACCESS_TOKEN")
            {
                ZalrotorText msg = AddTextField(new Vector2(500, 200), Dictio.ME.Get("duplicateLoginWarning"), "HindMedium", 0x431302);
                msg.transform.localPosition = new Vector3(0, 20, 0);
            }
            else
            {
                // Unrecognised reasons are printed in red near the top only when the profile is
                // not production; in production only the images appear.
                if(!string.IsNullOrEmpty(reason) && !Profile.ME.production)
                {
                    ZalrotorText falta = AddTextField(new Vector2(500, 50), reason, "HindMedium", 0xB7404E);
                    falta.transform.localPosition = new Vector3(0, 110, 0);
                }

                ZalrotorImage errorMark = AddImage(CommonAssetController.ME, "poperror1", true);
                errorMark.GetComponent<RectTransform>().sizeDelta = new Vector2(360, 173);                
                // The second image is smaller and shifted 55 left and 15 up from its anchor,
                // relative to the first image.
                ZalrotorImage errorFace = AddImage(CommonAssetController.ME, "poperror2", true);
                errorFace.GetComponent<RectTransform>().sizeDelta = new Vector2(190, 123);
                errorFace.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-55,15);
            }
            
            // A ZAZARUN reason still passes through the fallback branch above (images, and the raw
            // text outside production), but returning here means that popup gets no reload button.
            if (!string.IsNullOrEmpty(reason) && reason == "ZAZARUN") return;
            GenericButton okButton = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.isNull ? StaticDictio.ME.Upper("reload") : Dictio.ME.Upper("reload"));            
            okButton.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -175);
            // The popup is released before Reload.reload() runs.
            okButton.AddClickEvent(() => { NavigatorServices.MEE.releasePopup(Screens.ERROR); Reload.reload(); });
            okButton.Enable(true, 0.8f);
            
        }
    }
}
