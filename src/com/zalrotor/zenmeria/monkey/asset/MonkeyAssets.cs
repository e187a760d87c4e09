using System;
using com.zalrotor.domain.controllers;
using com.zalrotor.zenmeria.controllers;

namespace com.zalrotor.zenmeria.monkey.asset
{
	/// <summary>
	/// Monkey assets. Here have all reference contant for assetbundles, soundIds and scenes
	/// </summary>
	public abstract class MonkeyAssets
	{
		/// <summary>
		/// Sprite bundle
		/// </summary>
		public const String MONKEY_SPRITE_ASSETS = "monkeyspriteassets";
		
		/// <summary>
		/// Sprites bundle
		/// </summary>
		public const String MONKEY_GENERIC_ASSETS = "monkeygenericassets";
		/// <summary>
		/// Sound bundle
		/// </summary>
	 
		public const String MONKEY_SOUND_ASSETS = "monkeysoundassets";
		/// <summary>
		/// Game scene
		/// </summary>
		public const String MONKEY_GAME_SCENE = "monkeygame";
	
	}
	
	
}
