/*
 * String constants naming the font assets that text components look up.
 */
namespace com.zalrotor.zenmeria.asset {
	public class Fonts {
		public const string BALOO_TAMMA = "BalooTammaRegular";
		public const string HIND_BOLD = "HindBold";
		public const string HIND_SEMI_BOLD = "HindSemiBold";
		public const string HIND_MEDIUM = "HindMedium";
	}
}
