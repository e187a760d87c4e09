/*
 * Request part that adds up juice for one game and writes the game object, then the summed int.
 */
using AMF;
using com.zalrotor.domain.domain;
using com.zalrotor.zenmeria.domain.games;

namespace com.zalrotor.zenmeria.domain.jackpots {
	public class JackpotJuice : RequestDto {
		public ZENMERIAGamee game;
		int juice;

		public JackpotJuice() { }
		public JackpotJuice(ZENMERIAGamee game) { this.game = game; }

		/// <summary>
		/// Adds to the running total; calls with 5 and then 3 write 8.
		/// </summary>
		public void addJuice(int juice) { this.juice += juice; }

		public override void WriteExternal(IDataOutput output) {
			output.WriteObject(game);
			output.WriteInt(juice);
		}
	}
}
