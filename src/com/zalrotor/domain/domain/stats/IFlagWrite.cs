/*
 * One int flag write, sent as two AMF ints, the key and then the value. IFlagsController batches
 * these writes.
 */
namespace com.zalrotor.domain.domain.stats
{
	// A new value of an int flag.
	public class IFlagWrite : RequestDto
	{
		public readonly int key;
		public readonly int value;

		public IFlagWrite(int key, int value)
		{
			this.key = key;
			this.value = value;
		}

		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteInt(key);
			output.WriteInt(value);
		}
	}
}
