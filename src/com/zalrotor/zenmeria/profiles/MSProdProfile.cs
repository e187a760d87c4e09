/*
 * Subclass of ZENMERIAProdProfile that, after the parent's loadProps, marks assets as not local
 * and writes one fixed name, uid and token.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class MSProdProfile : ZENMERIAProdProfile
    {
        public MSProdProfile(Platform platform) : base(platform)
        {
        }

        protected override void loadProps()
        {
            base.loadProps();

            // There is no platform check here, so these keys are written on every platform, and no
            // hid is set.
            Utils.PROPS["isAssetLocal"] = bool.FalseString;
            Utils.PROPS["firstName"] = "Dario";
            Utils.PROPS["lastName"] = "Fontaine";
            Utils.PROPS["uid"] = "100000000000004";
            Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
        }
    }
}
