/*
 * Common base for every AMF-externalizable payload. Subclasses supply both read and write, and
 * ToString prints the object's fields through FieldPrinter.
 */
using AMF;
using com.zalrotor.airong.error;
using com.zalrotor.airong.reflection;

namespace com.zalrotor.domain.domain
{
    public abstract class Dto : IExternalizable
    {
        public abstract void ReadExternal (IDataInput input);

        public abstract void WriteExternal (IDataOutput output);

        public override string ToString()
        {
            return FieldPrinter.ToString(this);
        }
    }
}
