/*
 * Extends Product with a settable flat price, a read-only savings figure and a category of coins
 * or powers.
 */
using com.zalrotor.domain.domain.products;
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0414

namespace com.zalrotor.zenmeria.domain.products {
	public interface ZENMERIAProduct: Product {
		float flatPrice { get; set; }
		int savings { get; }
		ZENMERIAProductCategory category { get; }
	}

	public enum ZENMERIAProductCategory { COINS, POWERS }
}
