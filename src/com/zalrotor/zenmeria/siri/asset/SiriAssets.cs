/*
 * String constants naming the Siri asset sets (sprites, generic, sounds, locutions, fonts) and the
 * Siri game scene. Because the class is abstract, it cannot be instantiated directly.
 */
#pragma warning disable 1591
namespace com.zalrotor.zenmeria.siri.asset
{
	public abstract class SiriAssets
	{
		public const string SIRI_SPRITE_ASSETS = "sirispriteassets";
		public const string SIRI_GENERIC_ASSETS = "sirigenericassets";
		public const string SIRI_SOUND_ASSETS = "sirisoundassets";
		public const string SIRI_LOCUTION_ASSETS = "sirilocutionassets";
		public const string SIRI_FONT_ASSETS = "sirifontassets";
		
		public const string SIRI_GAME_SCENE = "sirigame";
		
	}
}
