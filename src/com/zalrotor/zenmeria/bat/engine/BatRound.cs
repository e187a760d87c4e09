/*
 * A Bat round bound to its engine and card. As a Control, one round beats another only with
 * strictly more hits.
 */
using com.zalrotor.zenmeria.engine;
using com.zalrotor.zenmeria.engine.control;

namespace com.zalrotor.zenmeria.bat.engine {
	public class BatRound : ZENMERIARound<BatGameEngine, BatCard>, Control<BatRound> {

		public BatRound(NewRound newRound) : base(newRound) { }

		public bool betterThan(BatRound t) => hits() > t.hits();
	}
}
