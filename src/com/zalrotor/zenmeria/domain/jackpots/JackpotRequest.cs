/*
 * Collects jackpot juice per game and serializes one JackpotJuice entry for each game.
 */
using System.Collections.Generic;
using AMF;
using com.zalrotor.airong.error;
using com.zalrotor.domain.domain;
using com.zalrotor.zenmeria.domain.games;
using com.zalrotor.zenmeria.engine;

namespace com.zalrotor.zenmeria.domain.jackpots {
public class JackpotRequest: RequestDto {
    private readonly Dictionary<ZENMERIAGamee, JackpotJuice> hash = new Dictionary<ZENMERIAGamee, JackpotJuice>();
    /// <summary>
    /// Adds to the entry for the engine's current game, creating it on first use and throwing when
    /// no game is active. For example, two calls of 5 during one game give one entry that is fed
    /// twice.
    /// </summary>
    public void addJuice(int juice) {
        ZENMERIAGamee gamee = GameEngine.MEE.game;
        if (gamee == null) { throw new ZalrotorException(); }

        if (!hash.ContainsKey(gamee)) {
            hash[gamee] = new JackpotJuice(gamee);
        }
        hash[gamee].addJuice(juice);
    }
    public override void WriteExternal(IDataOutput output) {
        output.WriteList(hash.Values);
    }
}
}
