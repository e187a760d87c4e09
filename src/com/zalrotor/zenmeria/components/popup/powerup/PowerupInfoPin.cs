/*
 * Displays a small rarity pin that shows one of four sprites, chosen by an integer state. Awake
 * attaches image components to the named children and loads their sprites. The State setter reads
 * those images, so it must only be assigned after Awake. Each assignment hides every pin and then
 * shows exactly one.
 */
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.ui.d2;
using UnityEngine;
using com.zalrotor.domain.domain.dictio;

namespace com.zalrotor.zenmeria.components.popup.powerup
{
    public class PowerupInfoPin : ZENMERIAComponent
    {
        /// <summary>
        /// Holds the last value assigned to State, even when that value is outside 0–5.
        /// </summary>
        int mState;
        ZalrotorImage mImageCommonPinBg;
        ZalrotorImage mImageRarePinBg;
        ZalrotorImage mImageEpicPinBg;
        ZalrotorImage mImageOffPinBg;

        public void Awake()
        {
            mImageCommonPinBg = transform.FindChild("CommonPin").gameObject.AddComponent<ZalrotorImage>();
            mImageCommonPinBg.SetSprite(CommonAssetController.ME.GetSprite("pin_common"), true);

            mImageRarePinBg = transform.FindChild("RarePin").gameObject.AddComponent<ZalrotorImage>();
            mImageRarePinBg.SetSprite(CommonAssetController.ME.GetSprite("pin_rare"), true);

            mImageEpicPinBg = transform.FindChild("EpicPin").gameObject.AddComponent<ZalrotorImage>();
            mImageEpicPinBg.SetSprite(CommonAssetController.ME.GetSprite("pin_epic"), true);

            mImageOffPinBg = transform.FindChild("OffPin").gameObject.AddComponent<ZalrotorImage>();
            mImageOffPinBg.SetSprite(CommonAssetController.ME.GetSprite("pin_off"), true);
        }
        

        /// <summary>
        /// Maps 0–1 to common, 2–4 to rare and 5 to epic; any other value shows the off pin. For
        /// example, setting 7 shows the off pin and the getter still returns 7.
        /// </summary>
        public int State
        {
            get { return mState; }
            set
            {
                mState = value;

                // All four pins are hidden before the switch, so only the pin chosen below stays
                // visible.
                mImageCommonPinBg.gameObject.SetActive(false);
                mImageRarePinBg.gameObject.SetActive(false);
                mImageEpicPinBg.gameObject.SetActive(false);
                mImageOffPinBg.gameObject.SetActive(false);
                switch (value)
                {
                    case 0:
                    case 1:
                        mImageCommonPinBg.gameObject.SetActive(true);
                        break;
                    case 2:
                    case 3:
                    case 4:
                        mImageRarePinBg.gameObject.SetActive(true);
                        break;
                    case 5:
                        mImageEpicPinBg.gameObject.SetActive(true);
                        break;
                    default:
                            mImageOffPinBg.gameObject.SetActive(true);
                            break;
                }
            }
        }
    }

}
