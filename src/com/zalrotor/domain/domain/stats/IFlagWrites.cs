using System.Collections.Generic;

namespace com.zalrotor.domain.domain.stats
{
	// The int flag writes of a moment, sent together.
	public class IFlagWrites : RequestDto
	{
		private readonly List<IFlagWrite> list = new List<IFlagWrite>();

		public void Add(IFlagWrite write)
		{
			list.Add(write);
		}

		public override void WriteExternal(AMF.IDataOutput output)
		{
			// The writes go out as one list in the order they were added, so a later value for a
			// key follows an earlier one.
			output.WriteList(list);
		}
	}
}
