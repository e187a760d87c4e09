#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.components.mascots.alert {
	public enum AlertType { NONE, COIN, POWER_UP, SKIN, BONUS, ENERGY, KEY, ALERT_LEVEL_MAX, ALL, CHANGE_SKIN, DANCE_WOW, INSUFFICIENT_FUNDS, LEVELUP, MESSAGE, NEW_COIN, NEW_ENERGY, NEW_POWER, NOFUND, NOPOWER, NOT_ENOUGH_COINS, NO_FUNDS, NO_POWERUP, coins, powerups }
}
