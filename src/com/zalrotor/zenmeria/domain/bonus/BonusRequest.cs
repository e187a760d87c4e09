/*
 * Request message that carries no fields of its own and only declares a RequestDto subtype.
 */
using AMF;

using com.zalrotor.domain.domain;

namespace com.zalrotor.zenmeria.domain.bonus {

	public class BonusRequest : RequestDto {
	}
}
