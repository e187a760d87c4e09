/*
 * Singleton facade over IFlagsController integer flags. It stores the effects volume inverted as a
 * value from 0 to 100. It also reads and writes the dauber and skin flags, whose flag ids come
 * from the current game in GameController.
 */
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.logs;

using com.zalrotor.domain.domain;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.users;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.friends;
using com.zalrotor.domain.domain.optins;
using com.zalrotor.domain.domain.inboxx;

using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.main;

namespace com.zalrotor.zenmeria.domain.settings {
	public class SettingsController {
		public static readonly SettingsController ME = new SettingsController();

		private SettingsController() {
		}

		public float fxVolume {
			get {
				// The flag holds the muted percentage, so 0 means full volume and a stored 25
				// reads as 0.75.
				return (100f - IFlagsController.ME.Retrieve(PVBIFlagInventory.FX_VOLUME))/100f;
			}

			set {
				if (value > 1f)
					value = 1f;
				else if (value < 0f) 
					value = 0f;

				// After clamping, 0.4 is stored as 60. The int cast truncates, so 0.333 stores 66
				// and reads back as 0.34.
				IFlagsController.ME.Set(PVBIFlagInventory.FX_VOLUME, (int)((100f - (value * 100f))));
			}
		}
		
		/// <summary>
		/// Looked up on each access, so the dauber and skin flag ids follow whichever game is
		/// current.
		/// </summary>
		private ZENMERIAGamee game {
			get {
				return GameController.ME.game;
			}
		}

		private int dauberIFlag {
			get { return game.flagDauber; }
		}

		public int dauber {
			get {
				return IFlagsController.ME.Retrieve(dauberIFlag);
			}

			set {
                IFlagsController.ME.Set(dauberIFlag, value);
			}
		}

		private int skinIFlag {
			get { return game.flagSkin; }
		}

		public int skin {
			get {
				return IFlagsController.ME.Retrieve(skinIFlag); 
			}

			set {
				IFlagsController.ME.Set(skinIFlag, value);
			}
		}

		/// <summary>
		/// Reads the skin flag of the given game instead of the current one.
		/// </summary>
		public int retrieveSkin(ZENMERIAGamee game) {
			return IFlagsController.ME.Retrieve(game.flagSkin);
		}

	}
}
