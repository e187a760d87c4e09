/*
 * Panda game singleton with version tag 18 and code 4. Like the other games, it is created once,
 * through the static ME field, and shared.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class PandaVBB: ZENMERIAGamee, ExtraVBB {
    public static readonly PandaVBB ME = new PandaVBB();

    public PandaVBB() : base(18, 4, "Panda", "panda", PVBIFlagInventory.PANDA_XP, PVBIFlagInventory.PANDA_LEVEL, PVBIFlagInventory.PANDA_DAUBER, PVBIFlagInventory.PANDA_SKIN, StatsActions.PANDA_NEWROUND, ZENMERIAFlagInventory.PANDA_SKINS, ZENMERIAFlagInventory.PANDA_DAUBERS, ZENMERIAFlagInventory.PANDA_POWERS) {}

    public StatsAction extraStatsAction {get { return StatsActions.PANDA_EXTRAS; }}
}
}
