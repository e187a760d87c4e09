/*
 * Monkey game type. Its random round generation passes monkeyFloat and a MonkeyRound factory to
 * ControlProcessor; the factory reads monkeyExtraMultiple from ZENMERIAControlInfo.ME each time it
 * runs.
 */
using AMF;

using com.zalrotor.domain.domain.main;

using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.domain;

namespace com.zalrotor.zenmeria.domain.games {
	public class MonkeyVBB : ZENMERIAGame {
		public MonkeyVBB() : base(GameType.MONKEY) {
		}

		override public ControlResult generateRandomRound() {
			return ControlProcessor.ME.process(
				ZENMERIAControlInfo.ME.monkeyFloat,
				() => new MonkeyRound(ZENMERIAControlInfo.ME.monkeyExtraMultiple)
			);
		}
	}
}
