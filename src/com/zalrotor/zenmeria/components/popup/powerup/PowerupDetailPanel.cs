/*
 * Shows a power-up's name, description and rarity tier on a card whose background is one of three
 * boards loaded up front. Awake finds the named children, attaches image and text components,
 * loads the board sprites and leaves only the common board visible. It must run before SetBg or
 * changeInfo, because both write to those components. Both public methods first hide every board
 * through ResetBgs and then show one by an integer type, where 2–4 mean rare and 5 means epic.
 */
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.domain.ui.d2;
using UnityEngine;
using com.zalrotor.domain.domain.dictio;

namespace com.zalrotor.zenmeria.components.popup.powerup
{

    public class PowerupDetailPanel : ZENMERIAComponent
    {
        ZalrotorImage mImageCommonBg;
        ZalrotorImage mImageRareBg;
        ZalrotorImage mImageEpicBg;
        ZalrotorText mTextPowerType;
        ZalrotorText mTextPowerName;
        ZalrotorText mTextPowerDesc;
        ZalrotorText label;

        public void Awake()
        {
            // The three board images are children of "Background", while the three text fields are
            // direct children of this object. FindChild returns null for a missing name, so a
            // renamed child makes the .gameObject access throw.
            GameObject go = transform.FindChild("Background").gameObject;

            mImageCommonBg = go.transform.FindChild("CommonBg").gameObject.AddComponent<ZalrotorImage>();
            mImageCommonBg.SetSprite(CommonAssetController.ME.GetSprite("board_common"),true);

            mImageRareBg = go.transform.FindChild("RareBg").gameObject.AddComponent<ZalrotorImage>();
            mImageRareBg.SetSprite(CommonAssetController.ME.GetSprite("board_rare"),true);

            mImageEpicBg = go.transform.FindChild("EpicBg").gameObject.AddComponent<ZalrotorImage>();
            mImageEpicBg.SetSprite(CommonAssetController.ME.GetSprite("board_epic"),true);

            mTextPowerType = transform.FindChild("PowerupType").gameObject.AddComponent<ZalrotorText>();
            mTextPowerName = transform.FindChild("PowerupTitle").gameObject.AddComponent<ZalrotorText>();
            mTextPowerDesc = transform.FindChild("PowerupDesc").gameObject.AddComponent<ZalrotorText>();

            // Hiding all three boards and then showing common gives the card a visible board
            // before any type is set.
            ResetBgs();

            mImageCommonBg.gameObject.SetActive(true);
        }

        /// <summary>
        /// Every path that shows a board calls this first, so at most one board is visible at a
        /// time.
        /// </summary>
        void ResetBgs()
        {
            mImageCommonBg.gameObject.SetActive(false);
            mImageRareBg.gameObject.SetActive(false);
            mImageEpicBg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Clears all three texts and picks a background by type. Values 2–4 give rare and 5 gives
        /// epic; anything else, including 0, 1 and negatives, falls to the common board. For
        /// example, 3 shows rare and 9 shows common.
        /// </summary>
        public void SetBg(int type)
        {
            ResetBgs();

            mTextPowerName.text = "";
            mTextPowerDesc.text = "";
            mTextPowerType.text = "";

            switch (type)
            {
                case 2:
                case 3:
                case 4:
                    mImageRareBg.gameObject.SetActive(true);
                    break;
                case 5:
                    mImageEpicBg.gameObject.SetActive(true);
                    break;
                default:
                    mImageCommonBg.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Fills the name and description, uppercased through Dictio, and sets the tier label,
        /// description colour and board. Only types 0–5 are matched. Any other value leaves all
        /// boards hidden, and the type label keeps its previous text.
        /// </summary>
        public void changeInfo(string nameLabel, string descLabel, int type)
        {
            ResetBgs();

            mTextPowerName.text = Dictio.ME.Upper(nameLabel);
            mTextPowerDesc.text = Dictio.ME.Upper(descLabel);

            switch (type)
            {
                case 0:
                case 1:
                mTextPowerType.text = Dictio.ME.Upper("common");
                // The colour is set in every case, so black from an earlier epic card does not
                // carry over to a common or rare one.
                mTextPowerDesc.color = Color.white;
                mImageCommonBg.gameObject.SetActive(true);
                break;

                case 2:
                case 3:
                case 4:
                mTextPowerType.text = Dictio.ME.Upper("rare");
                mTextPowerDesc.color = Color.white;
                mImageRareBg.gameObject.SetActive(true);
                break;

                case 5:
                mTextPowerType.text = Dictio.ME.Upper("epic");
                mTextPowerDesc.color = Color.black;
                mImageEpicBg.gameObject.SetActive(true);
                break;

            }
        }
    }

}
