/*
 * Outgoing-only message, the mirror of ReplyDto. Writing does nothing by default, while reading
 * always throws and cannot be overridden.
 */
using AMF;
using com.zalrotor.airong.error;

namespace com.zalrotor.domain.domain
{
    public class RequestDto : Dto
    {
        public sealed override void ReadExternal(IDataInput input)
        {
            throw new ZalrotorException(null);
        }

        public override void WriteExternal(IDataOutput output)
        {
        }
    }
}
