/*
 * Reply message that reads a list of StatsMoney from the stream and converts it into
 * CollectableMoney entries through CollectableMoney.toList.
 */
using System.Collections.Generic;

using AMF;

using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.bonus {

	public class BonusCollected : ReplyDto {
		public List<CollectableMoney> moneys;

		public override void ReadExternal(IDataInput input) {
			moneys = CollectableMoney.toList(input.ReadList<StatsMoney>());
		}
	}

}
