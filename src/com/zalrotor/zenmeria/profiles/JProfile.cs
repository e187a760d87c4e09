/*
 * This profile builds on the local profile. It swaps in the ASSETS_MURILO asset list, then adds
 * properties for the platform: mobile gets a device id, and Facebook gets a name, user id, referer
 * and token.
 */
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.profiles
{
    public class JProfile : ZENMERIALocalProfile
    {
        public JProfile(com.zalrotor.domain.domain.platforms.Platform platform)
            : base(platform)
        {

        }

        protected override string[] assetsSource()
        {
            return ASSETS_MURILO;
        }

        protected override void loadProps()
        {
            base.loadProps();

            // This is stored as the string form of false, even though the class derives from the
            // local profile.
            Utils.PROPS["isAssetLocal"] = bool.FalseString;

            // The branches exclude each other, so a platform flagged both mobile and facebook gets
            // only the hid, from "sarava4_" plus its id.
            if (platform.mobile)
            {
                Utils.PROPS["hid"] = "sarava4_"+platform.id;
            }
            else if (platform.facebook)
            {
                Utils.PROPS["firstName"] = "Carl";
                Utils.PROPS["lastName"]  = "Tester";
                Utils.PROPS["uid"]   = "YOUR_FACEBOOK_USER_ID";

                Utils.PROPS["referer"] = "mybootsarewet";
                Utils.PROPS["accessToken"] = "YOUR_FACEBOOK_ACCESS_TOKEN";
            }
        }
    }
}
