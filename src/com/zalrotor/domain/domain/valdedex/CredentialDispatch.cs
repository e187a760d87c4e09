/*
 * Request for the server to dispatch a credential of a given type and payload. Serialization adds
 * the profile's unique id, the current language code and a trailing empty string around type and
 * payload.
 */
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.valdedex
{
  public class CredentialDispatch : RequestDto
  {
    private readonly string type;
    private readonly string payload;

    public CredentialDispatch(string type = null, string payload = null)
    {
      this.type = type;
      this.payload = payload;
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      // CredentialVerify writes its own fields after these five values, so changing this order
      // changes both requests.
      output.WriteObject(BaseProfile.ME.uniqueId);
      output.WriteObject(type);
      output.WriteObject(payload);
      output.WriteObject(LocaleManager.MEE.language().code);
      output.WriteObject("");
    }
  }
}
