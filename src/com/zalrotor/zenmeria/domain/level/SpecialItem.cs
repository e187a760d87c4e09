/*
 * Money reward that can be granted again on each respin.
 */
using System;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.level {
	public class SpecialItem : MoneyItem {
		public override String ToString() => "SpecialItem[" + money + "]";

		/// <summary>
		/// Builds a new CollectableMoney from the current one before collecting and puts it back
		/// afterwards, so a later collect works on that new object.
		/// </summary>
		internal override void collect() {
			CollectableMoney collectable = new CollectableMoney(this.collectable);
			base.collect();
			this.collectable = collectable;
		}
	}
}
