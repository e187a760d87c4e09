/*
 * Money reward whose amount is decoded from the input into a CollectableMoney; collect hands the
 * grant to it.
 */
using System;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.level {
	public class MoneyItem : LevelUpItem {
		/// <summary>
		/// Protected so SpecialItem can replace it after collecting.
		/// </summary>
		protected CollectableMoney collectable;

		public StatsMoney money => collectable.money;

		public override String ToString() => "MoneyItem[" + money + "]";

		public override void ReadExternal(AMF.IDataInput input) {
			collectable = new CollectableMoney(input);
		}

		internal override void collect() {
			collectable.collect();
		}
	}
}
