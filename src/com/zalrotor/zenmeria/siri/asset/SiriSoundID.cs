/*
 * Sound ids for the Siri game, grouped as music tracks, power sounds, crab bonus effects, prize
 * sounds and pattern calls. Callers look sounds up by these string values, so the value counts,
 * not the constant's name.
 */
#pragma warning disable 1591
namespace com.zalrotor.zenmeria.siri.asset
{
	public abstract class SiriSoundID
	{
		//TRILHAS
		public const string SIRI_IDLE_MUSIC = "trilha_siri_idle_v2";
		/// <summary>
		/// The hot variant is a separate track from SIRI_GAME_MUSIC, not a modifier applied to it.
		/// </summary>
		public const string SIRI_GAME_MUSIC = "trilha_siri_game";
		public const string SIRI_GAME_HOT_MUSIC = "trilha_siri_game_hot_v2";
		public const string SIRI_BONUS_LOOP_MUSIC = "trilha_levelup1";
		public const string SIRI_BONUS_END_MUSIC = "trilha_levelup2";

		public const string COMMON_POWER = "poder_comum";
		public const string RARE_POWER = "poder_raro";
		public const string EPIC_POWER = "poder_epico";

		/// <summary>
		/// Crab bonus effects all share the "levelup_" prefix. Note that SIRI_BUMP plays
		/// "levelup_jump", while SIRI_JUMP plays "levelup_crabjump".
		/// </summary>
		public const string SIRI_JUMP = "levelup_crabjump";
		public const string SIRI_BUMP = "levelup_jump";
		public const string SIRI_LAUGH = "levelup_crabhit";
		public const string SIRI_FLY = "levelup_crabfly";
		public const string SIRI_FALL = "levelup_crabfall";
		public const string SIRI_CALL_BONUS = "levelup_crabcall";

		public const string PRIZE_CRAB1 = "prize_crab1";
		public const string PRIZE_CRAB2 = "prize_crab2";
		public const string PRIZE_CRAB3 = "prize_crab3";
		public const string PRIZE_BINGO1 = "prize_bingo1";
		public const string PRIZE_BINGO2 = "prize_bingo2";
		public const string PRIZE_BINGO3 = "prize_bingo3";
		public const string PRIZE_X = "prize_x";
		public const string PRIZE_PLUS = "prize_plus";
		public const string PRIZE_BOX = "prize_box";
		public const string PRIZE_JACKPOT = "prize_jackpot";

		public const string PATTERN_X = "patternX";
		public const string PATTERN_PLUS = "patternPlus";
		/// <summary>
		/// PATTERN_BOX resolves to the "patternSquare" sound.
		/// </summary>
		public const string PATTERN_BOX = "patternSquare";
		public const string PATTERN_JACKPOT = "patternJackpot";
		public const string PATTERN_DOUBLE_BINGO = "patternDoubleBingo";

	}
}
