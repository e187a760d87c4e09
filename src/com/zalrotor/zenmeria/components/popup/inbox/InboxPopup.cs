/*
 * Shows the first inbox message from the carry: a remote picture loaded asynchronously, a title, a
 * height-capped message and one or two buttons. Initiate creates and sizes the texts, then align
 * stacks them from the container's top and stores the button row's y in posYButtons for the
 * optional close button. With a button URL the green button calls hitUrl and a close button plus
 * back action are added; without one it just closes.
 */
using UnityEngine;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.airong.def.screens;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.airong.utils.view;
using UnityEngine.UI;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio.service.data;
using com.zalrotor.airong.controllers;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.ui.d2.touch;
using com.zalrotor.airong.utils.view.load;
using com.zalrotor.airong.dp;
using com.zalrotor.zenmeria.controllers;

namespace com.zalrotor.zenmeria.components.popup.inbox
{
    public class InboxPopup : Popup
    {        
        const float MAX_HEIGHT_MESSAGE = 450;
        Transform container;
        Image inboxImage;
        ZalrotorText title;
        ZalrotorText message;
        GenericButton okButton;
        /// <summary>
        /// Written by align and read when placing the close button, so align must run before that.
        /// </summary>
        float posYButtons;

        /// <summary>
        /// Pins pivot and anchors to top-centre, so an anchoredPosition y measures from the
        /// container's top edge and negative values move downward.
        /// </summary>
        private void resetAnchor(RectTransform rect)
        {
            rect.pivot = new Vector2(.5f, 1f);
            rect.anchorMax = new Vector2(.5f, 1f);
            rect.anchorMin = new Vector2(.5f, 1f);
        }

        /// <summary>
        /// Image loader callback: adds a 600×300 image under container, cutting the sprite from the
        /// texture's 600×300 region at origin with Statics.VECTOR2_ZERO as pivot.
        /// </summary>
        private void imageReturn(Texture2D sp)
        {
            ZalrotorImage externalImage = AddGameObject(this.container, "Image", null).gameObject.AddComponent<Image>().gameObject.AddComponent<ZalrotorImage>();
            externalImage.name = "ExternalImage";
            externalImage.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 300);
            resetAnchor(externalImage.GetComponent<RectTransform>());
            externalImage.SetSprite(Sprite.Create(sp, new Rect(0, 0, 600, 300), Statics.VECTOR2_ZERO), true);
        }

        public override void Initiate(Carry carry)
        {
            // Only list[0] is shown; carry.carry must be an object[] holding an InboxxMessages
            // with at least one entry.
            InboxxMessage im = ((InboxxMessages)((object[])carry.carry)[0]).list[0];
            ZalrotorSingleton<ExternalImageLoader>.ME.LoadImage(im.imgUrl, imageReturn);
            container = transform.FindChild("PopupHolder");
            Image bg = container.FindChild("Background").gameObject.GetComponent<Image>();
            bg.color = ColorUtils.ColorHEX(0xFCD47D);
            inboxImage = container.FindChild("BackgroundDecoration").gameObject.GetComponent<Image>();            

            title  = container.FindChild("Title").gameObject.AddComponent<ZalrotorText>();
            title.GetComponent<RectTransform>().pivot = new Vector2(.5f, 1f);
            title.text = im.title;
            // The message reuses the title's width; the height of 10 is only a starting value,
            // replaced by preferred heights below.
            Vector2 size = new Vector2(title.GetComponent<RectTransform>().sizeDelta.x, 10);
            title.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, LayoutUtility.GetPreferredHeight(title.GetComponent<RectTransform>()));

            message = AddTextField(size, im.message, "HindMedium", 0x431302);
            message.transform.SetParent(container);
            // Overflow lets the preferred height be measured unclipped; if it exceeds 450 (say
            // 620), the box is fixed at 450 and switched to Truncate so the extra lines are cut.
            message.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
            message.lineSpacing = .6f;
            message.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, LayoutUtility.GetPreferredHeight(message.GetComponent<RectTransform>()));
            if (LayoutUtility.GetPreferredHeight(message.GetComponent<RectTransform>()) > MAX_HEIGHT_MESSAGE)
            {
                message.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, MAX_HEIGHT_MESSAGE);
                message.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Truncate;
            }            
            resetAnchor(message.GetComponent<RectTransform>());

            

            // With a button URL the green button gets the ok label and calls hitUrl without
            // closing; with no URL it gets the go label and closes the popup.
            string btnMsg = im.buttonUrl != null ? Dictio.ME.Upper("ok") : Dictio.ME.Upper("go");
            okButton = AddGenericButton(GenericButton.ButtonColor.GREEN, btnMsg);
            okButton.transform.SetParent(container);
            resetAnchor(okButton.GetComponent<RectTransform>());
            okButton.AddDownEvent(() =>
            {
                if(im.buttonUrl != null)
                    im.hitUrl();
                else
                    NavigatorServices.MEE.releasePopup(Screens.INBOX);
            });

            okButton.Enable(true);
            align();
            // Without a URL the green button keeps align's x of -(width/2) - 10, and no close
            // button or back action is added.
            if (im.buttonUrl == null) return;
                        
            GenericButton closeButton = AddGenericButton(GenericButton.ButtonColor.YELLOW, Dictio.ME.Upper("close"));
            closeButton.transform.SetParent(container);
            resetAnchor(closeButton.GetComponent<RectTransform>());
            closeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(116, posYButtons);
            closeButton.AddDownEvent(ClosePopup);
            closeButton.Enable();

            // With two buttons they sit at ±116 on the shared row, overriding the x that align
            // set.
            okButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-116, posYButtons);

            AndroidButtonsController.RegisterBackAction(ClosePopup);
        }

        void align() {
            // Height is 270 padding plus title, message and button heights plus 90: heights 40,
            // 200 and 80 give 680, at a fixed width of 600.
            float containerPadding = 135f * 2;
            float height = containerPadding + title.GetComponent<RectTransform>().sizeDelta.y + message.GetComponent<RectTransform>().sizeDelta.y + okButton.GetComponent<RectTransform>().sizeDelta.y + 60 + 30;
            container.GetComponent<RectTransform>().sizeDelta = new Vector2(600, height);
            // Elements stack down from the decoration: a 150-high decoration puts the title at
            // -170, a 40-high title puts the message at -210, and a 200-high message puts the
            // buttons at -430.
            title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -inboxImage.GetComponent<RectTransform>().sizeDelta.y - 20);
            message.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, title.GetComponent<RectTransform>().anchoredPosition.y - title.GetComponent<RectTransform>().sizeDelta.y);
            posYButtons = message.GetComponent<RectTransform>().anchoredPosition.y - message.GetComponent<RectTransform>().sizeDelta.y - 20;
            okButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-okButton.Size.x / 2 - 10, posYButtons);
        }

        void ClosePopup()
        {
            NavigatorServices.MEE.releasePopup(Screens.INBOX);
        }
    }
}
