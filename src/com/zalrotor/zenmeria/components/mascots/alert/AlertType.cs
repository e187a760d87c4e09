#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.components.mascots.alert {
	/// <summary>
	/// Aliases below share the numeric values of COIN, ENERGY, SKIN and BONUS, so a switch cannot
	/// tell them apart.
	/// </summary>
	public enum AlertType { NONE, COIN, POWER_UP, SKIN, BONUS, ENERGY, KEY, ALL, DANCE_WOW, MESSAGE,
		// the games name the level-full, no-coins, no-energy and new-outfit alerts in words of their own
		ALERT_LEVEL_MAX = BONUS, LEVELUP = BONUS, INSUFFICIENT_FUNDS = COIN, NEW_COIN = COIN, NOFUND = COIN, NOT_ENOUGH_COINS = COIN, NEW_ENERGY = ENERGY, NEW_POWER = ENERGY, NOPOWER = ENERGY,
		NO_FUNDS = COIN, coins = COIN, NO_POWERUP = ENERGY, powerups = ENERGY, CHANGE_SKIN = SKIN }
}
