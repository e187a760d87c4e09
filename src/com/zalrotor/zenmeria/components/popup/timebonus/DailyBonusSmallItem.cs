/*
 * Sets up a daily bonus row in its starting look. Awake finds the background, reward and VIP
 * children, assigns their sprites and stores them in fields. It then deactivates every part except
 * the default background.
 */
using com.zalrotor.domain.ui.d2;
using com.zalrotor.domain.utils;
using com.zalrotor.zenmeria.controllers;
using UnityEngine;

namespace com.zalrotor.zenmeria.components.popup.timebonus
{
    public class DailyBonusSmallItem : ZENMERIAComponent
    {
        private ZalrotorImage mDefaultBg;

        private ZalrotorImage mVipBg;

        private ZalrotorImage mVipTag;

        private GameObject mContentChip;

        private GameObject mContentPower;

        public void Awake()
        {
            GameObject background = gameObject.transform.FindChild("Background").gameObject;
            // Every lookup uses FindChild, so each named child must exist in the prefab or Awake
            // throws.
            mDefaultBg = background.transform.FindChild("DefaultBg").gameObject.AddComponent<ZalrotorImage>();
            mDefaultBg.SetSprite(CommonAssetController.ME.GetSprite("bar_next"));
            
            mVipBg = background.transform.FindChild("VipBg").gameObject.AddComponent<ZalrotorImage>();
            mVipBg.SetSprite(CommonAssetController.ME.GetSprite("bar_next_vip"));
            // VipBg, both reward contents and VipTag all start inactive, so after Awake only
            // DefaultBg of these parts is visible.
            mVipBg.gameObject.SetActive(false);

            mContentChip = gameObject.transform.FindChild("ChipReward").gameObject;
            mContentChip.transform.FindChild("Icon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("chips1"));
            mContentChip.SetActive(false);

            mContentPower = gameObject.transform.FindChild("PowerReward").gameObject;
            mContentPower.transform.FindChild("Icon").gameObject.AddComponent<ZalrotorImage>().SetSprite(CommonAssetController.ME.GetSprite("chips1"));
            mContentPower.SetActive(false);
            
            mVipTag = gameObject.transform.FindChild("VipTag").gameObject.AddComponent<ZalrotorImage>();
            mVipTag.SetSprite(CommonAssetController.ME.GetSprite("icon_vipx2"));
            mVipTag.gameObject.SetActive(false);
        }
    }
}
