/*
 * Builds a popup from a ReverseStats object passed as the first item of the Carry. It always shows
 * the message; unless the stats are text-only, it also shows an icon and the amount of money to
 * collect. Initiate lays out the holder, title, one green button and a number field. The button
 * either only closes the popup or first collects the money and then closes it. Both handlers
 * release the popup under the REVERSE screen key, and CollectHandler relies on the mReverseStats
 * that Initiate stores.
 */
using com.zalrotor.airong.utils;
using UnityEngine;
using UnityEngine.UI;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.ui.d2;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.utils;
using com.zalrotor.airong.utils.view;

namespace com.zalrotor.zenmeria.components.popup.reverse
{
    
    public class ReversePopup : Popup
    {

        GameObject mHolder;
        ReverseStats mReverseStats;
        public override void Initiate(Carry carry)
        {
            // A null carry returns before anything is built, so the popup then has no title and no
            // button.
            if(carry == null)
                return;

            // The `as` cast gives null when the first item is not a ReverseStats, and reading
            // message below then throws.
            mReverseStats = carry.carry[0] as ReverseStats;

            mHolder = transform.FindChild("PopupHolder").gameObject;

            mHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 380);


            Image img = mHolder.transform.FindChild("Background").gameObject.GetComponent<Image>();
            img.color = ColorUtils.ColorHEX(0x6bdcf3);
            ZalrotorText title = mHolder.transform.FindChild("Title").gameObject.AddComponent<ZalrotorText>();

            title.text = mReverseStats.message;

            if(mReverseStats.isTextOnly)
            {
                GenericButton button = AddGenericButton(GenericButton.ButtonColor.GREEN, Dictio.ME.Upper("ok"));
                button.transform.localPosition = new Vector3(0, -135, 0);
                button.AddDownEvent(CloseHandler);
                button.Enable(false);
            }
            else
            {
                GenericButton button = AddGenericButton(GenericButton.ButtonColor.GREEN, Dictio.ME.Upper("collect"));
                button.transform.localPosition = new Vector3(0, -135, 0);
                button.AddDownEvent(CollectHandler);
                button.Enable(false);
            }


            // The "999" text is overwritten in every branch: with a formatted amount when there is
            // money, or emptied for text-only stats.
            ZalrotorText energytext = AddTextField(new Vector2(200, 100), "999", "HindBold", 0x431302);
            energytext.transform.localPosition = new Vector3(105, 35, 0);

            // jpEnergyText is the plain Text component on the same object as energytext; its
            // alignment and maximum size are set directly.
            Text jpEnergyText = energytext.GetComponent<Text>();
            jpEnergyText.alignment = TextAnchor.MiddleLeft;
            jpEnergyText.resizeTextMaxSize = 50;


            if (!mReverseStats.isTextOnly)
            {
                ZalrotorImage img2;
                // Powers take precedence. When powers is above zero, the energy icon and the
                // powers amount are shown; otherwise the chip icon and coins are shown, even when
                // coins is zero. For example, powers 0 and coins 500 gives the chip icon with 500.
                if (mReverseStats.money.powers > 0)
                {
                    img2 = AddImage(CommonAssetController.ME, "iconenergy");
                    energytext.text = TextUtils.formatNumber(0, mReverseStats.money.powers);
                }
                else
                {
                    img2 = AddImage(CommonAssetController.ME, "iconchip");
                    energytext.text = TextUtils.formatNumber(0, mReverseStats.money.coins);
                }


                RectTransform rectTransform = img2.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(-55, 35);
                rectTransform.sizeDelta = new Vector2(100, 100);
            }
            else
            {
                jpEnergyText.text = "";
                // With no icon or amount row, the title is moved to y 40.
                title.transform.localPosition = new Vector3(0, 40, 0);

            }
        }


        void CollectHandler ()
        {
            // The money is collected before the popup is released, so the collect happens before
            // the popup closes.
            mReverseStats.money.collect();
            NavigatorServices.MEE.releasePopup((NonPrimaryScreen)Screens.REVERSE);
        }

        void CloseHandler()
        {
            NavigatorServices.MEE.releasePopup((NonPrimaryScreen)Screens.REVERSE);
        }

    }
}
