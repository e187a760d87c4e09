/*
 * MHello request. It writes the platform's welcome credential, an optional associate credential,
 * ip and network type, both version values, the signup flag, the language code and the replace
 * flag, in that order.
 */
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.platforms;
namespace com.zalrotor.domain.domain.valdedex
{
  public class MHello : RequestDto
  {
    private readonly AssociateCredential associate;
    private readonly bool signup;
    private readonly bool isReplace;

    public override string ToString()
    {
      return "Hello[]";
    }

    public MHello(bool signup = false, AssociateCredential associate = null, bool isReplace = false)
    {
      this.signup = signup;
      this.associate = associate;
      this.isReplace = isReplace;
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      // The platform must supply a welcome credential. It is requested once for this check and
      // again for the value written.
      if (BaseProfile.ME.platform.createWelcomeCredential() == null) throw new ZalrotorException(null);

      output.WriteObject(BaseProfile.ME.platform.createWelcomeCredential());
      // Null when hello was called without a credential.
      output.WriteObject(associate);
      // ip and nettype come from values that Echo and NetworkHealthController store after a
      // successful echo.
      output.WriteObject(Utils.asStringOrNull("ip"));
      output.WriteObject(Utils.asStringOrNull("nettype"));
      output.WriteInt(VersionTag.VERSION);
      output.WriteObject(Utils.PROPS["version"]);
      output.WriteBoolean(signup);
      output.WriteObject(LocaleManager.MEE.language().code);
      output.WriteBoolean(isReplace);
    }
  }
}
