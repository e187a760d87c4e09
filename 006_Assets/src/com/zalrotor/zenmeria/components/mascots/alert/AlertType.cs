#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.components.mascots.alert {
	public enum AlertType { NONE, COIN, POWER_UP, SKIN, BONUS, ENERGY, KEY }
}
