/*
 * Octopus game singleton with version tag 18 and code 7. It is built from its own flag ids,
 * new-round and extras stats actions, and skin, dauber and power inventories.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class OctopusVBB: ZENMERIAGamee, ExtraVBB {
    public static readonly OctopusVBB ME = new OctopusVBB();

    public OctopusVBB() : base(18, 7, "Octopus", "octopus", PVBIFlagInventory.OCTOPUS_XP, PVBIFlagInventory.OCTOPUS_LEVEL, PVBIFlagInventory.OCTOPUS_DAUBER, PVBIFlagInventory.OCTOPUS_SKIN, StatsActions.OCTOPUS_NEWROUND, ZENMERIAFlagInventory.OCTOPUS_SKINS, ZENMERIAFlagInventory.OCTOPUS_DAUBERS, ZENMERIAFlagInventory.OCTOPUS_POWERS) {}

    public StatsAction extraStatsAction {get { return StatsActions.OCTOPUS_EXTRAS; }}
}
}
