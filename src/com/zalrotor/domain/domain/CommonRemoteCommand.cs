/*
 * Writes an outgoing request as two AMF objects in a fixed order: first the shared PlayerInfo.ME,
 * then the wrapped Dto, which is null when the parameterless constructor is used.
 */
using AMF;
using com.zalrotor.domain.domain.main;

namespace com.zalrotor.domain.domain 
{
    public class CommonRemoteCommand : RequestDto
    {
        private readonly Dto dto;

        public CommonRemoteCommand ()
        {
            dto = null;
        }

        public CommonRemoteCommand(Dto dto)
        {
            this.dto = dto;
        }

        public override void WriteExternal (IDataOutput output)
        {
            output.WriteObject (PlayerInfo.ME);
            output.WriteObject (dto);
        }
    }
}
