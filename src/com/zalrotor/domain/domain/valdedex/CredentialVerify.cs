/*
 * Verify request: writes the five CredentialDispatch values, then the code, the acceptReplace flag
 * and a trailing empty string.
 */
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.valdedex
{
  public class CredentialVerify : CredentialDispatch
  {
    private readonly string code;
    private readonly bool acceptReplace;

    public CredentialVerify(string type = null, string payload = null, string code = null, bool acceptReplace = false)
            : base(type, payload)
    {
      this.code = code;
      this.acceptReplace = acceptReplace;
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      base.WriteExternal(output);

      output.WriteObject(code);
      output.WriteBoolean(acceptReplace);
      output.WriteObject("");
    }
  }
}
