/*
 * Passes SiriVBB.ME to GameHello and adds nothing else.
 */
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.siri.domain {
    public class SiriHello : GameHello {
        public SiriHello () : base(SiriVBB.ME) {
        }
    }
}
