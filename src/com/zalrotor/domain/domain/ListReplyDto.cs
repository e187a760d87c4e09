/*
 * Generic reply whose whole body is one AMF list of T. ToString gives the type name and count, so
 * a subclass Foo holding three items prints Foo[3], and one not yet read prints Foo[0].
 */
using System.Collections.Generic;
using AMF;

namespace com.zalrotor.domain.domain
{
    public abstract class ListReplyDto <T> : ReplyDto where T : ReplyDto
    {
        public List<T> list;
 
        public override string ToString()
        {
            return GetType().Name + "[" + (list?.Count ?? 0) + "]";
        }

        public override void ReadExternal (IDataInput input)
        {
            list = input.ReadList<T> ();
        }
    }
}
