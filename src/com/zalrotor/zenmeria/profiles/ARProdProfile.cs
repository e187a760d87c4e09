/*
 * After the base production properties load, this profile overwrites entries in the shared
 * Utils.PROPS table: assets are not local, and it sets a fixed first and last name plus Facebook
 * user id and access token values.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.zenmeria.domain.description;
using com.zalrotor.zenmeria.profiles;

namespace com.zalrotor.zenmeria.profiles
{
    public class ARProdProfile : ZENMERIAProdProfile
    {
        public ARProdProfile(com.zalrotor.domain.domain.platforms.Platform platform)
            : base(platform)
        {
            
        }

        protected override void loadProps()
        {
            // The base runs first so the assignments below replace any values it stored under the
            // same keys.
            base.loadProps();

            Utils.PROPS["isAssetLocal"] = bool.FalseString;

            Utils.PROPS["firstName"]    = "Alex";
            Utils.PROPS["lastName"]     = "Sample";
            Utils.PROPS["uid"] = "YOUR_FACEBOOK_USER_ID";
            Utils.PROPS["accessToken"] = "YOUR_FACEBOOK_ACCESS_TOKEN";
        }
    }
}
