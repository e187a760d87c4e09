/*
 * Registers a SiriHello instance with UCSS under the alias "sih".
 */
using Ucss;

namespace com.zalrotor.zenmeria.siri.domain {
    public class SiriRemoteClassRegistry {
        public static void Register () {
            UCSS.Instance.RegisterAlias("sih", new SiriHello());
        }
    }
}
