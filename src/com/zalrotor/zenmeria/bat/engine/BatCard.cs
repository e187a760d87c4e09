/*
 * The Bat card: a ZENMERIACard bound to BatGameEngine, with nothing added.
 */
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.bat.engine {
	public class BatCard : ZENMERIACard<BatGameEngine> {
	}
}
