/*
 * One string flag write, sent as the key as an AMF int and then the value as an AMF object.
 */
namespace com.zalrotor.domain.domain.stats
{
	// A new value of a string flag.
	public class SFlagWrite : RequestDto
	{
		public readonly int key;
		public readonly string value;

		public SFlagWrite(int key, string value)
		{
			this.key = key;
			this.value = value;
		}

		public override void WriteExternal(AMF.IDataOutput output)
		{
			output.WriteInt(key);
			output.WriteObject(value);
		}
	}
}
