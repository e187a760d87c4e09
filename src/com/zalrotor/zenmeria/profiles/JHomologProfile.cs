/*
 * Subclass of ZENMERIAHomologProfile that reuses ZENMERIALocalProfile's first asset array but
 * overrides its flag, then adds identity keys for mobile or facebook; the parent's initiate
 * afterwards fills qid from hid if qid is still missing.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class JHomologProfile : ZENMERIAHomologProfile
    {
        public JHomologProfile(Platform platform) : base(platform)
        {
        }

        protected override string[] assetsSource()
        {
            return ZENMERIALocalProfile.ASSETS_MURILO;
        }

        protected override void loadProps()
        {
            base.loadProps();

            // Element 3 of the array has just put "true" in this key, and this later write leaves
            // "False" there instead.
            Utils.PROPS["isAssetLocal"] = bool.FalseString;

            if (platform.mobile)
            {
                Utils.PROPS["hid"] = "sarava_"+ platform.id;
            }
            else if (platform.facebook)
            {
                Utils.PROPS["firstName"] = "Fred";
                Utils.PROPS["lastName"] = "Hubert";
                Utils.PROPS["uid"] = "100000000000006";
                Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
            }
        }
    }
}
