/*
 * Styles an offer tag for a store button. Initiate chooses a background sprite, label text and
 * color from the tag type and the chips flag, then sets the label's position and the tag's size
 * for the chip or power layout.
 */
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.popup.store
{
    public class StoreOfferTag : ZalrotorComponent
    {
        public enum TagType { MOST_POPULAR, BEST_OFFER }

        public void Initiate(TagType tagType, bool chips)
        {
            string backgroundSprite;
            string text;
            int hexColor;
            switch (tagType)
            {
                case TagType.MOST_POPULAR:
                    backgroundSprite = chips ? "taggreenchip" : "taggreenpower";
                    hexColor = 0x81f654;
                    text = Dictio.ME.Upper("mostPopular");
                    break;
                case TagType.BEST_OFFER:
                    backgroundSprite = chips ? "tagorangechip" : "tagorangepower";
                    hexColor = 0xffffff;
                    text = Dictio.ME.Upper("bestOffer");
                    break;
                // Reached only by a value outside the two named members, such as a cast integer;
                // it throws before anything is added to the object.
                default:
                    throw new ZalrotorException("Invalid type, tagType: " + tagType);
            }

            gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite(backgroundSprite));

            // Needs a child named Text. The label is right-aligned, and both its position and the
            // tag's size depend on chips.
            var label = transform.FindChild("Text").gameObject.AddComponent<ZalrotorText>();
            label.GetComponent<UnityEngine.UI.Text>().alignment = TextAnchor.MiddleRight;
            label.text = text;
            label.color = ColorUtils.ColorHEX(hexColor);
            label.transform.localPosition = chips ? new Vector3(14, -31) : new Vector3(9, 48);

            
            transform.GetComponent<RectTransform>().sizeDelta = chips ? new Vector2(213, 96) : new Vector2(212, 137);
        }
    }
}
