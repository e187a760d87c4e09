/*
 * Defines the Ant game as a shared singleton with version tag 18 and code 6, plus the flag ids,
 * stats actions and skin, dauber and power inventories that track its progress.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class AntVBB: ZENMERIAGamee, ExtraVBB {
    public static readonly AntVBB ME = new AntVBB();

    public AntVBB() : base(18, 6, "Ant", "ant", PVBIFlagInventory.ANT_XP, PVBIFlagInventory.ANT_LEVEL, PVBIFlagInventory.ANT_DAUBER, PVBIFlagInventory.ANT_SKIN, StatsActions.ANT_NEWROUND, ZENMERIAFlagInventory.ANT_SKINS, ZENMERIAFlagInventory.ANT_DAUBERS, ZENMERIAFlagInventory.ANT_POWERS) {}

    public StatsAction extraStatsAction {get { return StatsActions.ANT_EXTRAS; }}
}
}
