/*
 * Sets up a sprite-skinned button on an existing object. Initiate adds a ZalrotorButton, gives it
 * a normal sprite chosen by colour plus a shared hit sprite, and writes the label into the child
 * named Text. Size reads the rect of that added button, so it needs Initiate to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.zalrotor.airong.utils.view;
using com.zalrotor.airong.unity.ui.tween;
using com.zalrotor.airong.unity.input.gesture;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.ui.d2.utils;

namespace com.zalrotor.zenmeria.components
{
    public class GenericButton : ZalrotorButton
    {
        ZalrotorButton mButton;
        public Vector2 Size { get { return mButton.GetComponent<RectTransform>().rect.size;}}

        public enum ButtonColor
        {
            YELLOW,
            GREEN
        }

        public void Initiate(ButtonColor color, string label)
        {
            mButton = gameObject.AddComponent<ZalrotorButton> ();
            // YELLOW picks btpop1, and every other colour, GREEN included, picks btpop2; btpop_hit
            // is used for both colours.
            mButton.SetSprites (
                new Sprite[]{
                com.zalrotor.zenmeria.controllers.CommonAssetController.ME.GetSprite ( color == ButtonColor.YELLOW ? "btpop1" : "btpop2" ),
                com.zalrotor.zenmeria.controllers.CommonAssetController.ME.GetSprite ("btpop_hit")
                });

            ZalrotorText text = transform.FindChild ("Text").gameObject.AddComponent<ZalrotorText> ();
            text.text = label;
        }
    }
}
