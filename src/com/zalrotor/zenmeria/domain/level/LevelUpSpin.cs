/*
 * One spin result. It fixes an index into the session's items when created and exposes the item at
 * that index.
 */
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.domain.level {
	public class LevelUpSpin {
		public readonly int index;

		private readonly LevelUpSession session;
		private bool everForcedItem;

		public LevelUpSpin(LevelUpSession session) {
			this.session = session;
			// At level 3 or below the spin lands on the first PowerItem in the list; above that it
			// lands on a random index.
			index = LevelController.ME.level <= 3 ? session.items.FindIndex(si => si is PowerItem) : RandomUtils.getRandomIndex(session.items);
		}

		public LevelUpItem item => session.items[index];

		public bool pendingRespin => item is SpecialItem;
	}
}
