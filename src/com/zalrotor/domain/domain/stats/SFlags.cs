using System.Collections.Generic;

namespace com.zalrotor.domain.domain.stats
{
	// The player's string flags, by key, as the server keeps them.
	public class SFlags : ReplyDto
	{
		public Dictionary<int, string> flags = new Dictionary<int, string>();

		public override void ReadExternal(AMF.IDataInput input)
		{
			// Each reply replaces the whole dictionary of string flags.
			flags = input.ReadDictionary<int, string>();
		}
	}
}
