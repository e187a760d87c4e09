/*
 * Shows a popup inviting the player to like a page for a coin reward. Pressing the like button
 * opens an external link and schedules, 0.8 seconds later, the swap of the close and like buttons
 * for a single collect button. Collecting calls FanpageLike.ME.collect() and then releases the
 * popup. The close button, a background tap and the Android back key release it without
 * collecting.
 */
using System.Collections.Generic;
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
using com.zalrotor.airong.utils;
using com.zalrotor.domain.navigation;

namespace com.zalrotor.zenmeria.components.popup.fanpagelike
{
    public class FanPageLikePopup : Popup
    {
        /// <summary>
        /// Kept as fields because ChangeToCollectButton destroys both buttons after the delay.
        /// </summary>
        ZalrotorButton closeButton;
        ZalrotorButton gotoFbButton;
        public override void Initiate(Carry carry)
        {
            GameObject popup = transform.FindChild("PopupHolder").gameObject;
            ZalrotorText title = popup.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            title.text = Dictio.ME.Get("fanPagePopupTitle");
            
            closeButton = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("close"));
            closeButton.AddClickEvent(ClosePopup);

            gotoFbButton = AddGenericButton(GenericButton.ButtonColor.GREEN, Dictio.ME.Upper("like"));
            gotoFbButton.AddClickEvent(() =>
            {
                // Time is sampled around the app-scheme OpenURL call; when one second or less is
                // measured, the web address is opened as well.
                float timeA = Time.timeSinceLevelLoad;
                Application.OpenURL("fb://ExampleBingoPage/");
                Utils.print("time = " + (Time.timeSinceLevelLoad - timeA));
                if (Time.timeSinceLevelLoad - timeA <= 1f)
                {
                    Application.OpenURL("https://www.facebook.com/ExampleBingoPage/");
                }
                // Invoke looks the method up by its name string, so renaming ChangeToCollectButton
                // silently stops the swap.
                Invoke("ChangeToCollectButton", 0.8f);
            });

            ZalrotorImage pipa = AddImage(CommonAssetController.ME, "poplike", true);
            pipa.image.rectTransform.sizeDelta = new Vector2(363, 236);
            // The message text gets the reward coin count substituted under the key value.
            ZalrotorText msg = AddTextField(new Vector2(Size.x * 0.8f, 100), Dictio.ME.Get("fanPagePopupMsg", new KeyValuePair<string, string>("value", FanpageLike.ME.money.coins.ToString())), "HindBold", 0x000000);

            // Buttons sit symmetric about the centre: for a 600×500 popup they land at x = ±100, y
            // = -190, and the collect button later reuses that y.
            float posXButton = Size.x / 6;
            float posYButton = Size.y * -0.38f;

            closeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-posXButton, posYButton);
            gotoFbButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(posXButton, posYButton);
            msg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,Size.y * - 0.2f);
            pipa.image.rectTransform.anchoredPosition = new Vector2(0, Size.y * 0.1f);
            closeButton.Enable(false, 0.8f);
            gotoFbButton.Enable(false, 0.8f);
            EnableCloseBg(Screens.FAN_PAGE_LIKE); //Can close the popup tapping the background
            AndroidButtonsController.RegisterBackAction(ClosePopup);
        }

        void ChangeToCollectButton()
        {
            Destroy(gotoFbButton.gameObject);
            Destroy(closeButton.gameObject);
            // Background tap-to-close, enabled in Initiate, is turned off so tapping outside no
            // longer dismisses the popup once collecting is offered.
            DisableCloseBg();
            GenericButton okButton = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("collect"));
            // Collect fires on press-down rather than on click, and the reward is claimed before
            // the popup is released.
            okButton.AddDownEvent(() =>
            {
                FanpageLike.ME.collect();
                NavigatorServices.MEE.releasePopup(Screens.FAN_PAGE_LIKE);
            });
            okButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Size.y * -0.38f);
            okButton.Enable(false, 0.8f);
        }

        void ClosePopup()
        {
            NavigatorServices.MEE.releasePopup(Screens.FAN_PAGE_LIKE);
        }
    }
}
