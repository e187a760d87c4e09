/*
 * Subclass of ZENMERIALocalProfile on the shared first asset array that, after the parent's pass,
 * logs which platform branch ran and writes either a mobile hid or a facebook name, uid and token.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class ISProfile : ZENMERIALocalProfile
    {
        public ISProfile(Platform platform) : base(platform)
        {
        }

        protected override string[] assetsSource()
        {
            return ASSETS_MURILO;
        }

        protected override void loadProps()
        {
            base.loadProps();

            if (platform.mobile)
            {
                Utils.log("PLATFORM MOBILE");
                // The id is appended directly to the prefix, and on mobile the parent's initiate
                // copies the resulting hid into qid.
                Utils.PROPS["hid"] = "emil_"+ platform.id;
            }
            else if (platform.facebook)
            {
                Utils.log("PLATFORM FACEBOOK");
                Utils.PROPS["firstName"] = "Henry";
                Utils.PROPS["lastName"] = "Klein";
                Utils.PROPS["uid"] = "100000000000008";
                Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
            } else
            {
                // When neither flag is set, no identity keys are written and only the platform's
                // string form is logged.
                Utils.log("UNKNOW PLATFORM: " + platform);
            }
        }
    }
}
