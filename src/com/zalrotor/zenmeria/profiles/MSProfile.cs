/*
 * Subclass of ZENMERIALocalProfile on the second shared asset array that, after the parent's pass,
 * sets the local-asset flag again and writes either a fixed mobile hid or a facebook name, uid and
 * token.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.profiles;
using UnityEngine;

namespace com.zalrotor.zenmeria.profiles
{
    public class MSProfile : ZENMERIALocalProfile
    {
        public MSProfile(Platform platform) : base(platform)
        {
        }

        protected override string[] assetsSource()
        {
            return ASSETS_DIOGO;
        }

        protected override void loadProps()
        {
            base.loadProps();

            // The second asset array already puts "true" in this key, and this rewrites it as
            // "True".
            Utils.PROPS["isAssetLocal"] = bool.TrueString;
            
            if (platform.mobile)
            {
                Utils.PROPS["hid"] = "dario_hid";
            }
            else if (platform.facebook)
            {
                Utils.PROPS["firstName"] = "Dario";
                Utils.PROPS["lastName"] = "Fontaine";
                Utils.PROPS["uid"] = "100000000000004";
                Utils.PROPS["accessToken"] = "YOUR_ACCESS_TOKEN";
            }
        }
    }
}
