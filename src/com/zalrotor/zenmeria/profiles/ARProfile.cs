/*
 * Subclass of ZENMERIALocalProfile that keeps the parent's endpoint, engine and asset keys and
 * then adds login values to Utils.PROPS for mobile or facebook platforms.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class ARProfile : ZENMERIALocalProfile
    {
        public ARProfile(Platform platform) : base(platform)
        {
        }

        protected override string[] assetsSource()
        {
            return ASSETS_MURILO;
        }

        protected override void loadProps()
        {
            base.loadProps();
            // Mobile is tested first, so a platform flagged both mobile and facebook only gets
            // hid, and this facebook branch writes pid with no first or last name.
            if (platform.mobile)
            {
                Utils.PROPS["hid"] = "carl_715827882ANDROID";
            }
            else if (platform.facebook)
            {
                Utils.PROPS["pid"] = "341";
                Utils.PROPS["uid"] = "100000000000003";
                Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
            }
        }
    }
}
