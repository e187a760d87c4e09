/*
 * Declares no members, so it behaves exactly as GameEngine for its subclasses.
 */
using com.zalrotor.zenmeria.engine.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.engine {
    public abstract class ZENMERIAGameEngine : GameEngine {

    }
}
