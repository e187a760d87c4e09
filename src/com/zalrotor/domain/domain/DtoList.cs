/*
 * Reply that reads a single AMF list of arbitrary Dto objects into dtos, replacing whatever it
 * held before.
 */
using System.Collections.Generic;
using AMF;

namespace com.zalrotor.domain.domain 
{
    public class DtoList : ReplyDto
    {
        public List<Dto> dtos;
        public override void ReadExternal (IDataInput input)
        {
            dtos = input.ReadList<Dto> ();
        }
    }
}
