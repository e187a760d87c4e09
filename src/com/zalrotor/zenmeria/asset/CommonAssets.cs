/*
 * Names of shared asset groups, the common game scene and a default locution set, kept as
 * constants so loaders use one spelling.
 */
namespace com.zalrotor.zenmeria.asset {

	public class CommonAssets {
		public const string COMMON_SPRITE_ASSETS = "commonspriteassets";
		public const string COMMON_GENERIC_ASSETS = "commongenericassets";
		public const string COMMON_SOUND_ASSETS = "commonsoundassets";
		public const string COMMON_FONT_ASSETS = "commonfontassets";
		public const string COMMON_GAME_SCENE = "commongame";
		public const string DEFAULT_MALE_LOCUTION = "defaultmalelocutionassets";


	}
}
