using System.Collections.Generic;
using com.zalrotor.airong.threads;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.stats
{
	// Keeps the int flags the server sends (xp, level, chosen dauber and skin, volume) and writes each change back,
	// the writes of a second together.
	public class IFlagsController : XRemoteCommand<IFlags>
	{
		public static readonly IFlagsController ME = new IFlagsController();

		private Dictionary<int, int> flags = new Dictionary<int, int>();
		private IFlagWrites writes;

		private IFlagsController() { }

		protected override void execute(IFlags iflags)
		{
			// The server's dictionary replaces the local one whole, dropping any local values not
			// in it.
			flags = iflags.flags;
		}

		public int Retrieve(int key)
		{
			// A missing key reads as 0, the same value Remove writes to the server.
			return flags.TryGetValue(key, out var value) ? value : 0;
		}

		public void Set(int key, int value)
		{
			flags[key] = value;
			write(key, value);
		}

		public void Increment(int key, int delta)
		{
			// This sends the new total, not the delta. For example, 7 plus 2 writes 9.
			Set(key, Retrieve(key) + delta);
		}

		public void Remove(int key)
		{
			flags.Remove(key);
			write(key, 0);
		}

		private void write(int key, int value)
		{
			if (DomainContext.ME.validationMode)
				return;
			// The first write starts a batch and a one-second timer. Later writes join it until
			// the timer sends it and clears it.
			if (writes.isNull())
			{
				writes = new IFlagWrites();
				SimpleTimer.once(1000, () => {
					LoginDataSource.ME.Send(writes);
					writes = null;
				});
			}
			writes.Add(new IFlagWrite(key, value));
		}
	}
}
