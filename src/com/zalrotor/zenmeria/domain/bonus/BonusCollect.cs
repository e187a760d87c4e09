/*
 * Request message with no payload, because WriteExternal writes nothing to the stream.
 */
using AMF;

using com.zalrotor.domain.domain;

namespace com.zalrotor.zenmeria.domain.bonus {

	public class BonusCollect : RequestDto {
		public override void WriteExternal(IDataOutput output) {
		}
	}
}
