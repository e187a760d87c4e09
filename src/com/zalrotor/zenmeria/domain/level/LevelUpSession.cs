/*
 * Holds the reward items of one level-up and makes spin and collect alternate. Each spin produces
 * the collected mark and collect consumes it before granting the landed item. A spin is allowed
 * only while pendingSpin holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain;

namespace com.zalrotor.zenmeria.domain.level {
	public class LevelUpSession : ReplyDto {
		public List<LevelUpItem> items;

		private LevelUpSpin lastSpin;
		private readonly BoolAsserter collected = new BoolAsserter();

		public override String ToString() => "LevelUpSession[" + items.Aggregate("", (str, item) => str + "," + item) + "]";

		public override void ReadExternal(AMF.IDataInput input) {
			items = input.ReadList<LevelUpItem>();
		}

		/// <summary>
		/// True before the first spin, and again after a spin that lands on a SpecialItem, which
		/// grants a respin.
		/// </summary>
		public bool pendingSpin => lastSpin == null || lastSpin.pendingRespin;

		internal LevelUpSpin spin() {
			// A spin is refused once the last spin landed on anything other than a SpecialItem.
			if (!pendingSpin) throw new ZalrotorException();
			collected.produce();

			lastSpin = new LevelUpSpin(this);
			return lastSpin;
		}

		internal LevelUpItem collect() {
			// Consumes the mark produced by spin, so each collect pairs with the spin before it.
			collected.consume();
			lastSpin.item.collect();
			return lastSpin.item;
		}
	}
}
