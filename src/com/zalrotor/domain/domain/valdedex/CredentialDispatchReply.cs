/*
 * Reply to a CredentialDispatch. It reads type, payload, a dispatched flag and a reason name, then
 * maps the name to an UndispatchReason; unparsable names become INVALID_FORMAT.
 */
using com.zalrotor.airong.debug;
using com.zalrotor.airong.utils;
using System;
namespace com.zalrotor.domain.domain.valdedex
{
  public class CredentialDispatchReply : ReplyDto
  {
    public enum UndispatchReason
    {
      TOO_MANY_TRIES,
      INVALID_FORMAT,
      ALREADY_ASSOCIATED,
      BAD_PAYLOAD,
      SAME_ACCOUNT,
      INVALID_PAYLOAD,
      MAY_KNOW_VIA_ANOTHER_ACCOUNT
    }

    public string type;
    public string payload;
    public bool dispatched;
    public UndispatchReason undispatchReason;

    public override string ToString()
    {
      return "CredentialDispatchReply[" + type + "," + payload + "," + dispatched + "," + undispatchReason + "]";
    }

    public override void ReadExternal(AMF.IDataInput input)
    {
      type = input.Read<string>();
      payload = input.Read<string>();
      dispatched = input.ReadBoolean();
      // A null reason leaves undispatchReason at its default, TOO_MANY_TRIES (value 0), whether or
      // not the dispatch succeeded.
      string reason = input.Read<string>();

      try
      {
        // Enum.Parse matches member names case-sensitively, e.g. "SAME_ACCOUNT"; it also accepts
        // numeric text. Anything else throws and is handled below.
        if (reason != null) undispatchReason = (UndispatchReason)Enum.Parse(typeof(UndispatchReason), reason);
      }
      catch (Exception e)
      {
        Utils.log("reason=" + reason);
        Utils.logError(e, false);
        undispatchReason = UndispatchReason.INVALID_FORMAT;
      }

      // A trailing string is read and discarded so the stream position matches what was sent.
      input.Read<string>();
    }
  }
}
