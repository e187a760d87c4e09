/*
 * Holds string constants naming the lobby's sprite, generic, sound and font asset groups, its game
 * scene, and two sound identifiers.
 */
namespace com.zalrotor.zenmeria.lobby.asset {
	public abstract class LobbyAssets {
		public const string LOBBY_SPRITE_ASSETS = "lobbyspriteassets";
		public const string LOBBY_GENERIC_ASSETS = "lobbygenericassets";
		public const string LOBBY_SOUND_ASSETS = "lobbysoundassets";
		public const string LOBBY_FONT_ASSETS = "lobbyfontassets";
		
		public const string LOBBY_GAME_SCENE = "lobbygame";
	}

	public abstract class LobbySoundID {
		public const string GAME_MUSIC_ALT = "zenmeria_alt_lobby_music";
		public const string HELLO_SIRI = "hello_siri";
	}
}
