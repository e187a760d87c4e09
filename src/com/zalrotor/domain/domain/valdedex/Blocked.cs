/*
 * Reply that carries no data: ReadExternal takes nothing from the stream. Its nested Command
 * passes the instance to hudServices.notifyBlocked.
 */
using com.zalrotor.airong.utils;
namespace com.zalrotor.domain.domain.valdedex
{
  public class Blocked : ReplyDto
  {
    public override void ReadExternal(AMF.IDataInput input)
    {
    }

    public class Command : XRemoteCommand<Blocked>
    {
      protected override void execute(Blocked blocked)
      {
        global::com.zalrotor.domain.domain.main.DomainContext.ME.hudServices.notifyBlocked(blocked);
      }
    }
  }
}
