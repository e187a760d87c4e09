using System.Collections.Generic;

namespace com.zalrotor.domain.domain.stats
{
	// The player's int flags, by key, as the server keeps them.
	public class IFlags : ReplyDto
	{
		public Dictionary<int, int> flags = new Dictionary<int, int>();

		public override void ReadExternal(AMF.IDataInput input)
		{
			// This replaces the whole dictionary, so keys missing from the reply are gone.
			flags = input.ReadDictionaryInt2();
		}
	}
}
