/*
 * After the base properties load, overwrites identity properties with fixed test values: hid on
 * mobile, or otherwise the Facebook name, uid and token. Mobile takes precedence if both flags are
 * set.
 */
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.profiles
{
  public class VCOProfile : ZENMERIALocalProfile {
    public VCOProfile(Platform platform) : base(platform) {
    }

    protected override void loadProps() {
      base.loadProps();

      if (platform.mobile) {
        Utils.PROPS["hid"] = "testuser";
      } else if (platform.facebook) {
        Utils.PROPS["firstName"] = "Test";
        Utils.PROPS["lastName"] = "User";
        Utils.PROPS["uid"] = "100000000000001";
        Utils.PROPS["accessToken"] = "FACEBOOK_ACCESS_TOKEN";
      }
    }
  }
}
