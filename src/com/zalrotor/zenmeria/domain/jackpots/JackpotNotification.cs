/*
 * Request that reports a jackpot hit. It writes the engine's current game, the int value and then
 * the props object, in that order.
 */
using AMF;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.props;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.domain.jackpots {
	public class JackpotNotification : RequestDto {
		public readonly int value;
		public RemoteProps props;

		public JackpotNotification() { }
		/// <summary>
		/// props is not set here, so unless it is assigned later the field's default is written.
		/// </summary>
		public JackpotNotification(int value) { this.value = value; }

		public override void WriteExternal(IDataOutput output) {
			output.WriteObject(GameEngine.MEE.game);
			output.WriteInt(value);
			output.WriteObject(props);
		}
	}
}
