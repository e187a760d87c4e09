/*
 * Bee game singleton with version tag 18 and code 8; it passes its own flag ids, new-round stats
 * action and inventory arrays to ZENMERIAGamee.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class BeeVBB: ZENMERIAGamee, ExtraVBB {
    public static readonly BeeVBB ME = new BeeVBB();

    public BeeVBB() : base(18, 8, "Bee", "bee", PVBIFlagInventory.BEE_XP, PVBIFlagInventory.BEE_LEVEL, PVBIFlagInventory.BEE_DAUBER, PVBIFlagInventory.BEE_SKIN, StatsActions.BEE_NEWROUND, ZENMERIAFlagInventory.BEE_SKINS, ZENMERIAFlagInventory.BEE_DAUBERS, ZENMERIAFlagInventory.BEE_POWERS) {}

    public StatsAction extraStatsAction {get { return StatsActions.BEE_EXTRAS; }}
}
}
