/*
 * Bat game singleton with version tag 18 and code 3. It is one of the three games GameCatalog
 * lists, and through ExtraVBB it supplies its own extras stats action.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class BatVBB: ZENMERIAGamee, ExtraVBB {
    public static readonly BatVBB ME = new BatVBB();

    public BatVBB() : base(18, 3, "Bat", "bat", PVBIFlagInventory.BAT_XP, PVBIFlagInventory.BAT_LEVEL, PVBIFlagInventory.BAT_DAUBER, PVBIFlagInventory.BAT_SKIN, StatsActions.BAT_NEWROUND, ZENMERIAFlagInventory.BAT_SKINS, ZENMERIAFlagInventory.BAT_DAUBERS, ZENMERIAFlagInventory.BAT_POWERS) {}

    public StatsAction extraStatsAction {get { return StatsActions.BAT_EXTRAS; }}
}
}
