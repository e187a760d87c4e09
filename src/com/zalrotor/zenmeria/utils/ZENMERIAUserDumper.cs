/*
 * Builds short status strings that describe the current variant, the navigator's visible screens
 * and the main stats, returning "null" when the navigator, its primary screen or the stats
 * instance is missing.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.utils
{
    public class ZENMERIAUserDumper : UserDumper {

		public string getScreenSizeStatus() {

			return ZalrotorSingleton<VariantController>.ME.ToString();
		}

        public string getScreenStatus() {

            if(NavigatorServices.MEE == null || NavigatorServices.MEE.Primary == null) return "null";

            string status = NavigatorServices.MEE.Primary.id;

            // Secondary and popup ids are appended only when present, so primary "a" with popup
            // "b" and no secondary yields "a popup=b".
            if(NavigatorServices.MEE.Secondary != null) status += " secondary=" + NavigatorServices.MEE.Secondary.Screen.id;
            if(NavigatorServices.MEE.Popup != null) status += " popup=" + NavigatorServices.MEE.Popup.Screen.id;

            return status;
        }

        public string getMoneyStatus() {
			return ZENMERIAMainStats.ME == null ? "null" : ZENMERIAMainStats.ME.ToString();
		}
    }
}
