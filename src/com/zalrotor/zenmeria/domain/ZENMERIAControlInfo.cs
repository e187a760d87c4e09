/*
 * Holds per-game float and multiplier settings that are read after the base control fields, and
 * exposes one shared static instance as ME. The monkey and bat pairs are read only when
 * VersionTag.VERSION is 18 or higher.
 */
using com.zalrotor.domain.domain.main;
using AMF;

namespace com.zalrotor.zenmeria.domain {
	public class ZENMERIAControlInfo : ControlInfo {
		public static ZENMERIAControlInfo ME = new ZENMERIAControlInfo ();
		public float siriFloat = 0f;
		public float siriExtraMultiple = 1f;

		public float monkeyFloat = 0f;
		public float monkeyExtraMultiple = 1f;

		public float batFloat = 0f;
		public float batExtraMultiple = 1f;

		public override void ReadExternal (IDataInput input) {
			base.ReadExternal (input);
			siriFloat = input.ReadFloat ();
			siriExtraMultiple = input.ReadFloat ();

			// Below version 18 the monkey and bat fields keep their defaults of 0 and 1, and the
			// stream is not advanced for them.
			if (VersionTag.VERSION >= 18) {
				monkeyFloat = input.ReadFloat ();
				monkeyExtraMultiple = input.ReadFloat ();

				batFloat = input.ReadFloat ();
				batExtraMultiple = input.ReadFloat ();
			}
		}
	}

}
