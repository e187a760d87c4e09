/*
 * Credential with no stored fields. It reads uid, accessToken, firstName, lastName and referer
 * from Utils at write time, so those values must be set before it is serialized. referer is
 * fetched with asStringOrNull.
 */
using com.zalrotor.airong.utils;
namespace com.zalrotor.domain.domain.valdedex
{
  public class FBCredential : RequestDto, AssociateCredential, PlayerCredential, WelcomeCredential
  {
    public override string ToString()
    {
      return "FBCredential[" + Utils.asString("uid") + "]";
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      output.WriteObject(Utils.asString("uid"));
      output.WriteObject(Utils.asString("accessToken"));
      output.WriteObject(Utils.asString("firstName"));
      output.WriteObject(Utils.asString("lastName"));
      output.WriteObject(Utils.asStringOrNull("referer"));
      output.WriteObject("");
    }
  }
}
