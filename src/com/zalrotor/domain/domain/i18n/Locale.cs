/*
 * A fixed set of game languages, each with a display name, a currency symbol and its own number
 * separators. Each constructor call registers its locale in the static codes map, which get
 * searches by server code; the map is declared above the constants so that it already exists when
 * their initializers run. Formatting and parsing both go through a NumberFormatInfo built from the
 * separators.
 */
using System.Collections.Generic;
using System.Globalization;

namespace com.zalrotor.domain.domain.i18n
{
	// A language the game is translated to (code as the server names it, e.g. "pt_BR"), with its number format.
	public class Locale
	{
		private static readonly Dictionary<string, Locale> codes = new Dictionary<string, Locale>();

		public static readonly Locale EN_US = new Locale("en_US", "English", ",", ".", "$");
		public static readonly Locale BG_BG = new Locale("bg_BG", "Български", " ", ",", "лв");
		public static readonly Locale DA_DK = new Locale("da_DK", "Dansk", ".", ",", "kr");
		public static readonly Locale DE_DE = new Locale("de_DE", "Deutsch", ".", ",", "€");
		public static readonly Locale ES_ES = new Locale("es_ES", "Español (España)", ".", ",", "€");
		public static readonly Locale ES_LA = new Locale("es_LA", "Español (Latinoamérica)", ",", ".", "$");
		public static readonly Locale FI_FI = new Locale("fi_FI", "Suomi", " ", ",", "€");
		public static readonly Locale FR_FR = new Locale("fr_FR", "Français", " ", ",", "€");
		public static readonly Locale IT_IT = new Locale("it_IT", "Italiano", ".", ",", "€");
		public static readonly Locale NB_NO = new Locale("nb_NO", "Norsk", " ", ",", "kr");
		public static readonly Locale NL_NL = new Locale("nl_NL", "Nederlands", ".", ",", "€");
		public static readonly Locale PL_PL = new Locale("pl_PL", "Polski", " ", ",", "zł");
		public static readonly Locale PT_BR = new Locale("pt_BR", "Português (Brasil)", ".", ",", "R$");
		public static readonly Locale PT_PT = new Locale("pt_PT", "Português (Portugal)", " ", ",", "€");
		public static readonly Locale RO_RO = new Locale("ro_RO", "Română", ".", ",", "lei");
		public static readonly Locale SV_SE = new Locale("sv_SE", "Svenska", " ", ",", "kr");
		public static readonly Locale TL_PH = new Locale("tl_PH", "Tagalog", ",", ".", "₱");
		public static readonly Locale TR_TR = new Locale("tr_TR", "Türkçe", ".", ",", "₺");

		public readonly string code;
		public readonly string name;
		private readonly string currency;
		private readonly NumberFormatInfo format;

		private Locale(string code, string name, string groupSeparator, string decimalSeparator, string currency)
		{
			this.code = code;
			this.name = name;
			this.currency = currency;
			// Only the group and decimal separators are set; every other setting keeps a new
			// NumberFormatInfo's defaults.
			format = new NumberFormatInfo { NumberGroupSeparator = groupSeparator, NumberDecimalSeparator = decimalSeparator };
			codes[code] = this;
		}

		public static Locale get(string code)
		{
			// A null or unknown code gives null instead of throwing.
			return code != null && codes.TryGetValue(code, out var locale) ? locale : null;
		}

		/// <summary>
		/// The first two letters of the code, e.g. "pt" for pt_BR.
		/// </summary>
		public string language => code.Substring(0, 2);

		public string formatNumber(int decimals, double value)
		{
			// E.g. de_DE with 2 decimals turns 1234.5 into "1.234,50".
			return value.ToString("N" + decimals, format);
		}

		public string formatCurrency(double value)
		{
			// The symbol comes first, followed by a space, e.g. pt_BR gives "R$ 1.234,50".
			return currency + " " + formatNumber(2, value);
		}

		public string formatPercent(int decimals, double percentValue)
		{
			return formatNumber(decimals, percentValue) + "%";
		}

		public float parseToFloat(string str)
		{
			// NumberStyles.Number accepts this locale's group separators, so in fr_FR "1 234,5"
			// parses to 1234.5; malformed text throws FormatException.
			return float.Parse(str, NumberStyles.Number, format);
		}

		public int parseToInt(string str)
		{
			return int.Parse(str, NumberStyles.Number, format);
		}

		public override string ToString()
		{
			return code;
		}
	}
}
