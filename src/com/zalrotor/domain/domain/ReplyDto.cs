/*
 * Incoming-only message. Reading does nothing unless a subclass overrides it, while writing always
 * throws and is sealed, so no subclass can make it sendable.
 */
using AMF;
using com.zalrotor.airong.error;

namespace com.zalrotor.domain.domain
{
    public class ReplyDto : Dto
    {
        public override void ReadExternal(IDataInput input)
        {
        }

        public sealed override void WriteExternal(IDataOutput output)
        {
            throw new ZalrotorException(null);
        }
    }
}
