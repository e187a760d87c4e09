/*
 * Horse game singleton with version tag 18 and code 5. The constructor gives the base class the
 * flag ids and inventory arrays for its XP, level, dauber and skin state.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class HorseVBB: ZENMERIAGamee, ExtraVBB {
    public static readonly HorseVBB ME = new HorseVBB();

    public HorseVBB() : base(18, 5, "Horse", "horse", PVBIFlagInventory.HORSE_XP, PVBIFlagInventory.HORSE_LEVEL, PVBIFlagInventory.HORSE_DAUBER, PVBIFlagInventory.HORSE_SKIN, StatsActions.HORSE_NEWROUND, ZENMERIAFlagInventory.HORSE_SKINS, ZENMERIAFlagInventory.HORSE_DAUBERS, ZENMERIAFlagInventory.HORSE_POWERS) {}

    public StatsAction extraStatsAction {get { return StatsActions.HORSE_EXTRAS; }}
}
}
