/*
 * Registers a BatHello under the alias "bah" with UCSS; BatEngine calls this during initiate.
 */
using Ucss;

namespace com.zalrotor.zenmeria.bat.domain {
	public class BatRemoteClassRegistry {
		public static void Register() {
			UCSS.Instance.RegisterAlias("bah", new BatHello());
		}
	}
}
