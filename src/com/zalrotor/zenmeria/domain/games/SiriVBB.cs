/*
 * Siri game type. Its random round generation passes siriFloat to ControlProcessor, with a factory
 * that builds SiriVBBRound from false and siriExtraMultiple, read from ZENMERIAControlInfo.ME each
 * time it runs.
 */
using AMF;

using com.zalrotor.domain.domain.main;

using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine.control;
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.airong.logs;

namespace com.zalrotor.zenmeria.domain.games {
	public class SiriVBB : ZENMERIAGame {
		public SiriVBB() : base(GameType.SIRI) {
		}

		override public ControlResult generateRandomRound() {
			return ControlProcessor.ME.process(
				ZENMERIAControlInfo.ME.siriFloat, 
				()=>new SiriVBBRound(false, ZENMERIAControlInfo.ME.siriExtraMultiple)
			);
		}
	}

}
