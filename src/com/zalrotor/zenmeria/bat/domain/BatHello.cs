/*
 * A greeting message for the Bat game: a GameHello bound to BatVBB.ME.
 */
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.bat.domain {
	public class BatHello : GameHello {
		public BatHello() : base(BatVBB.ME) {
		}
	}
}
