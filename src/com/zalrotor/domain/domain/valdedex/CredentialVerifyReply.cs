/*
 * Reply to a CredentialVerify, read in a fixed order ending with a discarded string. willReplace
 * and shouldSignIn are later changed by CredentialsServices.replace.
 */
using com.zalrotor.airong.utils;
namespace com.zalrotor.domain.domain.valdedex
{
  public class CredentialVerifyReply : ReplyDto
  {
    public string type;
    public string payload;
    public bool verified;
    /// <summary>
    /// Count taken straight from the stream; nothing here checks its range.
    /// </summary>
    public int remainingTentatives;
    internal bool willReplace;
    public bool shouldSignIn;

    public override string ToString()
    {
      return "CredentialVerifyReply[" + type +
        "," + payload +
        "," + verified +
        "," + remainingTentatives +
        "," + willReplace +
        "," + shouldSignIn + "]";
    }

    public override void ReadExternal(AMF.IDataInput input)
    {
      type = input.Read<string>();
      payload = input.Read<string>();
      verified = input.ReadBoolean();
      remainingTentatives = input.ReadInt();
      willReplace = input.ReadBoolean();
      shouldSignIn = input.ReadBoolean();
      input.Read<string>();
    }
  }
}
