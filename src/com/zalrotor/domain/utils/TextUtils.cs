/*
 * Static shortcuts that forward number formatting and parsing to the translation locale of
 * PlayerInfo.ME, so results follow that player's locale. formatInteger is formatNumber with zero
 * decimals.
 */
using com.zalrotor.domain.domain.main;

namespace com.zalrotor.domain.utils {
	public class TextUtils  {
		
		public static string formatInteger(double value) {
			return PlayerInfo.ME.translationLocale.formatNumber(0, value);
		}

		public static string formatNumber(int decimals, double value) {
			return PlayerInfo.ME.translationLocale.formatNumber(decimals, value);
		}

		public static string formatCurrency(double value) {
			return PlayerInfo.ME.translationLocale.formatCurrency(value);
		}

		public static string formatPercent(int decimals, double percentValue) {
			return PlayerInfo.ME.translationLocale.formatPercent(decimals, percentValue);
		}

		public static float parseToFloat(string str) {
			return PlayerInfo.ME.translationLocale.parseToFloat(str);
		}

		public static int parseToInt(string str) {
			return PlayerInfo.ME.translationLocale.parseToInt(str);
		}
	}
}
