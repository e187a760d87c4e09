/*
 * This production profile takes its asset list from the local profile and marks assets as local.
 * On mobile it gives the player a random tester id. On Facebook it sets the user id and token.
 */
using com.zalrotor.airong.utils;
using System;

namespace com.zalrotor.zenmeria.profiles
{
    public class ISProdProfile : ZENMERIAProdProfile
    {
        public ISProdProfile(com.zalrotor.domain.domain.platforms.Platform platform)
            : base(platform)
        {

        }

        /// <summary>
        /// Replaces the base asset source with the shared list held by ZENMERIALocalProfile.
        /// </summary>
        protected override string[] assetsSource()
        {
            return ZENMERIALocalProfile.ASSETS_MURILO;
        }

        protected override void loadProps()
        {
            base.loadProps();

            Utils.PROPS["isAssetLocal"] = true;

            if (platform.mobile)
            {
                // Random.Next(1, 100) returns 1 to 99, so the integer quotient runs from 21691754
                // up to 2147483647; a draw of 4 gives "tester_536870911".
                Utils.PROPS["hid"] = "tester_" + (Int32.MaxValue / new System.Random().Next(1, 100));
            }
            else if (platform.facebook)
            {
                Utils.PROPS["uid"]         = "YOUR_FACEBOOK_USER_ID";
                Utils.PROPS["accessToken"] = "YOUR_FACEBOOK_ACCESS_TOKEN";
            }
        }
    }
}
