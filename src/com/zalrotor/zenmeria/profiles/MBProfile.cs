/*
 * Subclass of ZENMERIALocalProfile on the shared first asset array that sets the local-asset flag
 * after the parent's pass and adds identity keys for each platform.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class MBProfile : ZENMERIALocalProfile
    {
        public MBProfile(Platform platform) : base(platform)
        {
        }

        protected override string[] assetsSource()
        {
            return ASSETS_MURILO;
        }

        protected override void loadProps()
        {
            base.loadProps();

            Utils.PROPS["isAssetLocal"] = "true";

            // On mobile, hid is a fixed literal and not built from platform.id, so every mobile
            // device using this profile reports the same hid and, through the parent's initiate,
            // the same qid.
            if (platform.mobile)
            {
                Utils.PROPS["hid"] = "alan_hid";
            }
            else if (platform.facebook)
            {
                Utils.PROPS["firstName"] = "Alan";
                Utils.PROPS["lastName"] = "Moreau";
                Utils.PROPS["uid"] = "100000000000001";
                Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
            }
        }
    }
}
