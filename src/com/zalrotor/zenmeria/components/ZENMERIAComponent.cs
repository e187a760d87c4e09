using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.view;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;

namespace com.zalrotor.zenmeria.components
{
    public class ZENMERIAComponent : ZalrotorComponent
    {
        /// <summary>
        /// The "GenericButton" asset must have a child named "Text", which Initiate looks up by
        /// name.
        /// </summary>
        public GenericButton AddGenericButton(GenericButton.ButtonColor color, string label)
        {
            GameObject go = AddGameObject(transform, "GenericButton", controllers. CommonAssetController.ME, "GenericButton");
            GenericButton gb = go.AddComponent<GenericButton>();
            gb.Initiate(color, label);
            return gb;
        }

        /** Adds an Image
         * \param ac Asset controller to use
         * \param spriteName Sprite to Use
         * \param preserveAspect Wether to maintain image aspect or not
         *
         * Adds an Image from an AssetLoader
         */
        public ZalrotorImage AddImage(AssetController ac, string spriteName, bool preserveAspect = true)
        {
            // The object name includes spriteName, so several images under one parent can be told
            // apart.
            GameObject go = AddGameObject(transform, "Image" + spriteName, ac, "");
            ZalrotorImage image = go.AddComponent<Image>().gameObject.AddComponent<ZalrotorImage>();
            image.SetSprite(ac.GetSprite(spriteName), preserveAspect);
            // Unit scale and zero anchored position put the image on its parent's anchor, whatever
            // AddGameObject left.
            image.GetComponent<RectTransform>().transform.localScale = Statics.VECTOR3_ONE;
            image.GetComponent<RectTransform>().anchoredPosition3D = Statics.VECTOR3_ZERO;
            return image;
        }

        /** Adds a Text field
         * \param size Text field size
         * \param text String text
         * \param font Font to use
         * \param color Color to use
         *
         * Adds a text field with a string content
         */
        public ZalrotorText AddTextField(Vector2 size, string text, string font = "HindBold", int color = 0)
        {
            GameObject go = AddGameObject(transform, "Text", null, "");
            Text text3d = go.AddComponent<Text>();
            text3d.font = controllers.CommonAssetController.ME.GetAsset<Font>(font);
            text3d.alignment = TextAnchor.MiddleCenter;
            text3d.gameObject.GetComponent<RectTransform>().sizeDelta = size;
            ZalrotorText zalrotorText = go.AddComponent<ZalrotorText>();
            zalrotorText.text = text;
            zalrotorText.color = ColorUtils.ColorHEX(color, 1f);
            return zalrotorText;
        }

        /** Adds a InputField
         * \param size InputField size
         * \param startText String startText
         * \param font Font to use
         * \param color Color to use
         * \param placeHolderColor PlaceHolder color to use
         * \param fontSize InputField text size
         *
         * Adds a InputField with a string content
         */
        public InputField AddInputField(Vector2 size , string startText,string font = "HindSemiBold",  int color = 0, int placeHolderColor = 0xb6b6b6, int fontSize = 24)
        {
            // The root object carries the white background Image, the InputField and two Text
            // children.
            GameObject main = AddGameObject(transform, "Inputfield", null, "");
            main.GetComponent<RectTransform>().sizeDelta = size;
            Image img = main.AddComponent<Image>();
            img.color = ColorUtils.ColorHEX(0xFFFFFF, 1f);
            InputField inputField = main.AddComponent<InputField>();

            //INPUT TEXT FIELD
            GameObject inputfieldGO = AddGameObject(main.transform, "Placeholder", null, "");
            // Both child texts are 10 units narrower than the field, e.g. a 200x50 field gives
            // 190x50 children.
            inputfieldGO.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x - 10, size.y);

            Text inputText = inputfieldGO.AddComponent<Text>();
            inputText.font = controllers.CommonAssetController.ME.GetAsset<Font>(font);
            inputText.fontSize = fontSize;
            inputText.color = ColorUtils.ColorHEX(placeHolderColor, 1f);
            // The placeholder shows startText in placeHolderColor (default 0xb6b6b6), and the text
            // component holds the same string in color.
            inputText.text = startText;

            GameObject inputfield2GO = AddGameObject(main.transform, "Textholder", null, "");
            inputfield2GO.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x - 10, size.y);
            Text text3d = inputfield2GO.AddComponent<Text>();
            text3d.font = controllers.CommonAssetController.ME.GetAsset<Font>(font);
            text3d.fontSize = fontSize;
            text3d.color = ColorUtils.ColorHEX(color, 1f);
            text3d.text = startText;
            inputField.targetGraphic = main.GetComponent<Image>();
            inputField.textComponent = inputfield2GO.gameObject.GetComponent<Text>();
            // Input is capped at 300 characters, whatever the size.
            inputField.characterLimit = 300;
            inputField.placeholder = inputfieldGO.gameObject.GetComponent<Text>();
            // Hides the separate native text box that mobile platforms show above the keyboard.
            inputField.shouldHideMobileInput = true;

            return inputField;
        }
    }
}
