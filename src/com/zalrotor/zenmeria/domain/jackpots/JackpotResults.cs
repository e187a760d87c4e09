/*
 * Reads the jackpot list from the server and indexes it by game, so callers can look up the
 * current game's jackpot.
 */
using System.Collections.Generic;
using System.Linq;
using AMF;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.domain.jackpots {
public class Jackpots: ReplyDto {
    private readonly Dictionary<ZENMERIAGamee, Jackpot> hash = new Dictionary<ZENMERIAGamee, Jackpot>();
    public List<Jackpot> jackpots;
    /// <summary>
    /// Produces text such as Jackpots[Siri=10,Monkey=4] from the indexed entries.
    /// </summary>
    public override string ToString() => "Jackpots[" + hash.Aggregate("", (str, k) => str + (str != "" ? "," : "") + k.Key.id + "=" + k.Value.value) + "]";
    public Jackpot jackpot {get { return getJackpot(GameEngine.MEE.game); }}
    public Jackpot getJackpot(ZENMERIAGamee game) {
        // Throws KeyNotFoundException when the reply held no jackpot for the game.
        return hash[game];
    }
    public override void ReadExternal(IDataInput input) {
        jackpots = input.ReadList<Jackpot>();
        jackpots.ForEach(jackpot => hash[jackpot.game] = jackpot);
    }
}
}
