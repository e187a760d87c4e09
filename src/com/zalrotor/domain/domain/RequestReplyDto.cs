/*
 * Message that travels both ways. Reading and writing both default to doing nothing, and
 * subclasses override the directions that carry data.
 */
using AMF;
using com.zalrotor.airong.error;

namespace com.zalrotor.domain.domain
{
    public class RequestReplyDto : Dto
    {
        public override void WriteExternal(IDataOutput output)
        {
        }

        public override void ReadExternal(IDataInput input)
        {
        }
    }
}
