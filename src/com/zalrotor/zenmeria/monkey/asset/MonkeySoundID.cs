/*
 * Holds the string ids of the monkey game's audio clips, grouped as music tracks, bingo and prize
 * sounds, and numbered sound variants per power-up type. The class is abstract and holds only
 * constants.
 */
using System;
using com.zalrotor.zenmeria.main.i18n;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.airong.utils;

namespace com.zalrotor.zenmeria.monkey.asset
{
	/// <summary>
	/// Monkey sound ids.
	/// </summary>
	public abstract class MonkeySoundID
	{
		
		
		/// <summary>
		/// Music ids for the idle state, the normal game, the "hot" game, the looping bonus and the
		/// bonus ending.
		/// </summary>
		public const String MONKEY_IDLE_MUSIC = "Trilha_Macaco-opt2_v3";
		public const String MONKEY_GAME_MUSIC = "Trilha_Macaco_cool";
		public const String MONKEY_GAME_HOT_MUSIC = "Trilha_Macaco_run";
		public const String MONKEY_BONUS_LOOP_MUSIC = "trilha_levelup_looping";
		public const String MONKEY_BONUS_END_MUSIC = "trilha_levelup_concluir";
		
		/// <summary>
		/// Sounds for one, two and three bingos, a double bingo and the jackpot.
		/// </summary>
		public const String PRIZE_BINGO1 = "prize_bingo1";
		public const String PRIZE_BINGO2 = "prize_bingo2";
		public const String PRIZE_BINGO3 = "prize_bingo3";
		public const String DOUBLE_BINGO = "double_Bingo";
		public const String JACKPOT = "jackpot";
		
		/// <summary>
		/// Prize sounds named after the game's prize symbols.
		/// </summary>
		public const String PRIZE_FUJI = "prizeFuji";
		public const String PRIZE_MONKEY = "prizeMonkey";
		public const String PRIZE_YANG = "prizeYang";
		
		/// <summary>
		/// Each power-up below has its own numbered set of clip ids; katana also has a separate
		/// track id.
		/// </summary>
		public const String P_ENERGY1 = "p_energy1";
		public const String P_ENERGY2 = "p_energy2";
		public const String P_ENERGY3 = "p_energy3";
	 	
		public const String P_KATANA1 = "p_katana1";
		public const String P_KATANA2 = "p_katana2";
		public const String P_KATANA_TRACK = "p_katana_trilha";
		
		public const String P_COIN1 = "p_coin1";
		public const String P_COIN2 = "p_coin2";
		
		public const String P_DICE1 = "p_dice1";
		public const String P_DICE2 = "p_dice2";
		public const String P_DICE3 = "p_dice3";
		public const String P_DICE4 = "p_dice4";
		
		
		public const String P_MONKEY1 = "p_monkey1";
		public const String P_MONKEY2 = "p_monkey2";
		public const String P_MONKEY3 = "p_monkey3";
		
		public const String P_DARUMA1 = "p_daruma1";
		public const String P_DARUMA2 = "p_daruma2";
		public const String P_DARUMA3 = "p_daruma3";
	
		
	}
	
	
}
