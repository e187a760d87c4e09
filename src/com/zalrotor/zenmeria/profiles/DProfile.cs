/*
 * Subclass of ZENMERIALocalProfile that takes its assets from the second shared asset array, sets
 * the local-asset flag again after the parent's pass and adds identity keys for a mobile or a
 * facebook platform.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class DProfile : ZENMERIALocalProfile
    {
        public DProfile(Platform platform) : base(platform)
        {
        }

        protected override string[] assetsSource()
        {
            return ASSETS_DIOGO;
        }

        protected override void loadProps()
        {
            base.loadProps();

            // bool.TrueString yields "True" with a capital T, while the asset arrays hold a
            // lower-case "true".
            Utils.PROPS["isAssetLocal"] = bool.TrueString;

            if (platform.mobile)
            {
                // The id is appended with no separator, so an id of 42 gives a hid ending in 42,
                // and the parent's initiate then copies that hid into qid.
                Utils.PROPS["hid"] = "bruno_" + platform.id;
            }
            else if (platform.facebook)
            {
                Utils.PROPS["firstName"] = "Bruno";
                Utils.PROPS["lastName"] = "Lemaire";
                Utils.PROPS["uid"] = "100000000000002";
                Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
            }
        }
    }
}
