using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace com.zalrotor.domain.domain.i18n
{
	// The locales a game offers, the one of the device, and which locale of voice-overs each of them uses.
	public abstract class LocaleManager
	{
		public static LocaleManager MEE;

		private readonly List<Locale> all;

		/// <summary>
		/// Order matters: all[0] is the fallback of language(), which throws if the array is empty.
		/// </summary>
		protected LocaleManager(Locale[] all)
		{
			this.all = new List<Locale>(all);
		}

		public List<Locale> ALL()
		{
			return all;
		}

		public Locale language()
		{
			// Only Portuguese and Spanish are mapped; every other system language tries EN_US.
			var locale = Application.systemLanguage == SystemLanguage.Portuguese ? Locale.PT_BR
				: Application.systemLanguage == SystemLanguage.Spanish ? Locale.ES_LA
				: Locale.EN_US;
			return all.Contains(locale) ? locale : all[0];
		}

		/// <summary>
		/// Region of the current culture, a two-letter code such as "BR", independent of the locale
		/// chosen above.
		/// </summary>
		public string country => RegionInfo.CurrentRegion.TwoLetterISORegionName;

		public abstract Locale resolveVoiceLocale(Locale locale);

		public abstract string resolveVoiceLocaleCode(Locale locale);
	}
}
