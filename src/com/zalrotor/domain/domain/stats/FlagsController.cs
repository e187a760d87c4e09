using System.Collections.Generic;
using System.Linq;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.remoting;

namespace com.zalrotor.domain.domain.stats
{
	// The player's on/off flags (unlocked games, skins, daubers, powers) of the Stats the server sent. A flag produced
	// here is written back to the server and is recent until the player has seen it.
	public class FlagsController
	{
		public static readonly FlagsController ME = new FlagsController();

		private readonly List<int> recents = new List<int>();

		private FlagsController() { }

		private StatsFlags flags => MainStats.MEE.flags;

		public bool contains(int flag)
		{
			return flags.contains(flag);
		}

		public void produce(params int[] flags)
		{
			var write = new StatsFlags();
			foreach (var flag in flags)
			{
				// Only flags for which produce answers true are written and marked recent. The
				// others are skipped.
				if (this.flags.produce(flag))
				{
					write.produce(flag);
					recents.Add(flag);
				}
			}
			// In validation mode flags change only locally. Otherwise the write is sent even when
			// it holds no flag.
			if (!DomainContext.ME.validationMode)
				LoginDataSource.ME.Send(write);
		}

		public bool isRecent(int flag)
		{
			return recents.Contains(flag);
		}

		public void consumeRecent(int flag)
		{
			recents.Remove(flag);
		}

		public List<int> absent(List<int> flags)
		{
			return flags.FindAll(flag => !contains(flag));
		}

		public int firstAbsent(List<int> flags)
		{
			// When no flag is absent, Find answers 0, the default int, which can't be told apart
			// from a flag 0.
			return flags.Find(flag => !contains(flag));
		}

		public int sum(int[] flags)
		{
			// This counts how many of the given flags are present, and a repeated flag counts each
			// time.
			return flags.Count(contains);
		}
	}
}
