/*
 * Singleton that sends bonus and collect requests through LoginDataSource and handles the replies.
 * A Bonus reply is cached and forwarded to ZENMERIAMain, while a BonusCollected reply is only
 * forwarded.
 */
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain;
using com.zalrotor.zenmeria.main;

using com.zalrotor.domain.remoting;

namespace com.zalrotor.zenmeria.domain.bonus {
	public class BonusController : RemoteCommand {
		public static readonly BonusController ME = new BonusController();
		public Bonus bonus;

		private BonusController() {
		}

		public void request() {
			LoginDataSource.ME.Send(new BonusRequest());
		}

		public void collect() {
			// Collecting needs a cached Bonus whose first countdown has run out. Otherwise the
			// method throws before anything is sent.
			if (bonus != null && bonus.collectable) {
                LoginDataSource.ME.Send(new BonusCollect());
			} else {
				throw new ZalrotorException(null);
			}
		}

		public void Execute(Dto dto) {
			if (dto is Bonus) {
				bonus = (Bonus)dto;
				ZENMERIAMain.ME.notifyBonus(bonus);
			} else if (dto is BonusCollected) {
				ZENMERIAMain.ME.notifyBonusCollected((BonusCollected)dto);
			} else {
				// Any other Dto type throws.
				throw new ZalrotorException(null);
			}
		}

	}

}
