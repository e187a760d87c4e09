/*
 * Registers the alias "moh" with UCSS for a MonkeyHello built on MonkeyVBB.ME.
 */
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.monkey.domain {
	
	public class MonkeyRemoteClassRegistry {
		public static void Register() {
			Ucss.UCSS.Instance.RegisterAlias("moh", new MonkeyHello());
		}
	}

	public class MonkeyHello : GameHello {
		public MonkeyHello() : base(MonkeyVBB.ME) {}
	}
}
