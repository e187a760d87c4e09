/*
 * Remote command singleton whose Execute stores the received Dto, cast to ZENMERIAControlInfo, in
 * that type's static ME.
 */
using com.zalrotor.domain.domain;

namespace com.zalrotor.zenmeria.controllers {
	public class SeedController : RemoteCommand {
		private SeedController() {
		}
		
		public static readonly SeedController ME = new SeedController();

		public void Execute(Dto dto) {
			domain.ZENMERIAControlInfo.ME = dto as domain.ZENMERIAControlInfo;
		}
	}
}
