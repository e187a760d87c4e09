/*
 * Names of sound clips as string constants, grouped by use: general game and interface sounds,
 * sounds for the crab, monkey and bat mascots, power on and off and ball shots, daub marks,
 * balloons and extra balls, and the prize wheel's spin, stop and prize sounds.
 */
namespace com.zalrotor.zenmeria.asset {
	/// <summary>
	/// Abstract so it cannot be instantiated; it only holds constants, reached as SoundID.NAME.
	/// </summary>
	public abstract class SoundID {
		/// <summary>
		/// Only GAME_MUSIC includes a folder part in its name; the others are bare clip names.
		/// </summary>
		public const string GAME_MUSIC = "Loader/PipaVB_Trilha_v2",
			BUTTON_DEFAULT = "botao_v2",
			DAILY_CHIPS_1 = "bt_daily_collect1",
			DAILY_CHIPS_2 = "bt_daily_collect2",
			PLAY_SIRI = "play_siri_v3",
			SIRI_LAUGH = "play_siri_risada_v2",
			SHUFFLE_POWERS = "sorteio_poderes",
			COLLECT_COINS = "game_collect",
			DIAMOND_BONUS = "big_bonus",

			CRAB_POKE_1 = "crab_poke",
			CRAB_POKE_2 = "crab_poke2",
			CRAB_POKE_3 = "crab_poke2much",
			CRAB_POKE_4 = "crab_poke2much_2",
			CRAB_POKE_5 = "crab_poke_eye",
			CRAB_POKE_6 = "crab_scratch",

			MONKEY_POKE_1 = "monkey_poke_01",
			MONKEY_POKE_2 = "monkey_poke_02",
			MONKEY_POKE_3 = "monkey_poke_04",
			MONKEY_BRANCH = "monkey_branch",
			MONKEY_DANCE = "monkey_dance",
			MONKEY_DIVE = "monkey_dive",
			MONKEY_POWER = "monkey_power",
			MONKEY_SCRATCH = "monkey_scratch",
			MONKEY_SCREEN = "monkey_screen",
			MONKEY_SHAKE = "monkey_shake",
			MONKEY_SNOW = "monkey_snow",
			MONKEY_SPLASH1 = "monkey_splash1",
			MONKEY_SPLASH2 = "monkey_splash2",
			MONKEY_THROW = "monkey_throw",
			MONKEY_CALLING_6 = "monkey_chamando06",
			MONKEY_CALLING_7 = "monkey_chamando07",

			BAT_POKE_1 = "bat_poke",
			BAT_HELLO = "bat_hello",
			BAT_WING = "bat_wing",
			BAT_LEVEL_UP_FLY = "levelup_fly",
			BAT_LEVEL_UP_CALL = "levelup_call",

			POWER_ON = "power_on",
			POWER_OFF = "power_off",
			SHOOT_BALL  = "disparo_bola",

			DAUB_POWER = "marcacao_poder",
			DAUB_1 = "marcacaov3_1",
			DAUB_2 = "marcacaov3_2",
			DAUB_3 = "marcacaov3_3",
			POP_BALLOON = "pop_balao_v3",
			EXTRA_BALL = "extra_ball",

			WHEEL_SPINNING = "wheel_spin",
			WHEEL_STOP = "wheel_stop",
			WHEEL_RESPIN = "wheel_stop_respin",
			WHEEL_BUTTON = "wheel_button",

			WHEEL_PRIZE_CHIPS = "wprize_chips1",
			WHEEL_PRIZE_CHIPS_2 = "wprize_chips2",
			WHEEL_PRIZE_DAUBER = "wprize_daub_outfit",
			WHEEL_PRIZE_ENERGY = "wprize_energy",
			WHEEL_PRIZE_NEW_GAME = "wprize_key",

			CROSS_FINGER = "zcrossfinger";
	}
}
