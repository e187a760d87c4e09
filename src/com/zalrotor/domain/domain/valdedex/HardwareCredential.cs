/*
 * Welcome credential built at write time from the stored "hid" and "qid" values and the platform
 * id, written as hid, platform id, qid and an empty string.
 */
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
namespace com.zalrotor.domain.domain.valdedex
{
  public class HardwareCredential : RequestDto, WelcomeCredential, PlayerCredential
  {

    public override string ToString()
    {
      return "HardwareCredential[" + Utils.asString("hid") + "," + Utils.asString("qid") + "]";
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      output.WriteObject(Utils.asString("hid"));
      output.WriteObject(BaseProfile.ME.platform.id);
      output.WriteObject(Utils.asString("qid"));
      output.WriteObject("");
    }
  }
}
