using com.zalrotor.airong.error;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.main;

namespace com.zalrotor.zenmeria.main.i18n {
    public class ZENMERIALocaleManager : LocaleManager {
        public static readonly ZENMERIALocaleManager ME = new ZENMERIALocaleManager();

        /// <summary>
        /// Translation locales offered to the player. Voice support is narrower; see
        /// resolveVoiceLocale.
        /// </summary>
        ZENMERIALocaleManager() : base(new[] {
            Locale.EN_US,
            Locale.BG_BG,
            Locale.DA_DK,
            Locale.DE_DE,
            Locale.ES_ES,
            Locale.ES_LA,
            Locale.FI_FI,
            Locale.FR_FR,
            Locale.IT_IT,
            Locale.NB_NO,
            Locale.NL_NL,
            Locale.PL_PL,
            Locale.TR_TR,
            Locale.SV_SE,
            Locale.PT_PT,
            Locale.PT_BR,
            Locale.RO_RO,
            Locale.TL_PH
        }) {
        }

        /// <summary>
        /// Voice falls back to five locales. Both Portuguese variants map to PT_BR and both Spanish
        /// ones to ES_LA; Italian and French keep their own, and everything else becomes EN_US. A
        /// null locale throws.
        /// </summary>
        public override Locale resolveVoiceLocale(Locale locale) {
            if (locale == null)
                throw new ZalrotorException();

            if (locale == Locale.PT_BR || locale == Locale.PT_PT)
                return Locale.PT_BR;
            else if (locale == Locale.ES_LA || locale == Locale.ES_ES)
                return Locale.ES_LA;
            else if (locale == Locale.IT_IT)
                return Locale.IT_IT;
            else if (locale == Locale.FR_FR)
                return Locale.FR_FR;
            else
                return Locale.EN_US;
        }

        /// <summary>
        /// Takes the first two characters of the voice locale's code, lowercased. A code shorter
        /// than two characters throws.
        /// </summary>
        public override string resolveVoiceLocaleCode(Locale translationLocale) {
            Locale voiceLocale = resolveVoiceLocale(translationLocale);
            return voiceLocale.code.Substring(0, 2).ToLower();
        }

        //this will only make sense in PT and ES where there are possibiities of different translations mapping in the same asset context
        //but it should obey the rule that an asset type should never provide values to more than one presentation projection otherwise the resulting cache
        //is unpredictable as to what "player" is going to see at any point in time
        public Locale myVoiceLocale => resolveVoiceLocale(PlayerInfo.ME.translationLocale);

        /// <summary>
        /// Assets follow the voice locale, so they share its fallbacks.
        /// </summary>
        public Locale myAssetLocale => myVoiceLocale;
    }
}
