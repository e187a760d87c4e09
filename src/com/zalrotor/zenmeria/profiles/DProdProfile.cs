/*
 * After the base production properties load, this profile writes its own entries into Utils.PROPS.
 * Mobile platforms also get device ids built from the platform id, and every platform gets
 * non-local assets, a fixed player name and Facebook user id and token values.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.domain.description;
using com.zalrotor.zenmeria.profiles;

namespace com.zalrotor.zenmeria.profiles
{
    public class DProdProfile : ZENMERIAProdProfile
    {
        public DProdProfile(com.zalrotor.domain.domain.platforms.Platform platform)
            : base(platform)
        {
            
        }

        protected override void loadProps()
        {
            base.loadProps();

            // Only mobile platforms get the two ids, both set to the same text: a platform id of 7
            // gives "devuser_7". Elsewhere, any hid or qid left by the base stays as it was.
            if (platform.mobile)
            {
                Utils.PROPS["hid"] = "devuser_" + platform.id;
                Utils.PROPS["qid"] = "devuser_" + platform.id;
            }

            Utils.PROPS["isAssetLocal"] = bool.FalseString;

            Utils.PROPS["firstName"] = "Bruno";
            Utils.PROPS["lastName"] = "Example";
            Utils.PROPS["uid"] = "YOUR_FACEBOOK_USER_ID";
            Utils.PROPS["accessToken"] = "YOUR_FACEBOOK_ACCESS_TOKEN";
        }
    }
}
