/*
 * A singleton remote command that keeps the string flags the server sends.
 */
using System.Collections.Generic;

namespace com.zalrotor.domain.domain.stats
{
	// Keeps the string flags the server sends.
	public class SFlagsController : XRemoteCommand<SFlags>
	{
		public static readonly SFlagsController ME = new SFlagsController();

		private Dictionary<int, string> flags = new Dictionary<int, string>();

		private SFlagsController() { }

		protected override void execute(SFlags sflags)
		{
			// Replaces the whole dictionary rather than merging, so keys missing from the reply
			// are gone.
			flags = sflags.flags;
		}
	}
}
