/*
 * Holds one jackpot as sent by the server, decoded from the stream field by field.
 */
using AMF;
using com.zalrotor.domain.domain;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.domain.jackpots {
	public class Jackpot : ReplyDto {
		public int id;
		public ZENMERIAGamee game;
		public float value;
		public JackpotWinner lastWinner;

		/// <summary>
		/// Reads the int id, the normalized game, the float value and then the winner object; the
		/// order must match what the sender writes.
		/// </summary>
		public override void ReadExternal(IDataInput input) {
			id = input.ReadInt();
			game = input.ReadNormalized<ZENMERIAGamee>();
			value = input.ReadFloat();
			lastWinner = (JackpotWinner)input.ReadObject();
		}
	}
}
