/*
 * Game definition that extends Gamee with the flag ids for XP, level, dauber and skin, a new-round
 * stats action, and three inventories built from flag arrays.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.domain.games;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class ZENMERIAGamee: Gamee, Normalizeable<ZENMERIAGamee> {
    public readonly int flagXp;
    public readonly int flagLevel;
    public readonly int flagDauber;
    public readonly int flagSkin;
    public readonly GameInventory skins;
    public readonly GameInventory daubers;
    public readonly GameInventory powers;
    public readonly StatsAction newRoundStatsAction;
    /// <summary>
    /// Returns the object that the base Get yields for this id; the cast throws if that object is
    /// not a ZENMERIAGamee.
    /// </summary>
    public ZENMERIAGamee normalize() { return (ZENMERIAGamee) Get(id); }
    public ZENMERIAGamee(int versionTag, int code, string id, string key, int flagXp, int flagLevel, int flagDauber, int flagSkin, StatsAction newRoundStatsAction, int[] skinInventory, int[] dauberInventory, int[] powerInventory) : base(versionTag, code, id, key) {
        this.flagXp = flagXp;
        this.flagLevel = flagLevel;
        this.flagDauber = flagDauber;
        this.flagSkin = flagSkin;
        this.newRoundStatsAction = newRoundStatsAction;
        // Each array becomes its own GameInventory, so skins, daubers and powers are checked
        // separately.
        this.skins = new GameInventory(skinInventory);
        this.daubers = new GameInventory(dauberInventory);
        this.powers = new GameInventory(powerInventory);
    }
}
}
