/*
 * Siri game singleton with version tag 17 and code 1. GameCatalog treats code 1 as unlocked
 * without any flag, so Siri is always unlocked.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class SiriVBB: ZENMERIAGamee, ExtraVBB {
    public static readonly SiriVBB ME = new SiriVBB();

    public SiriVBB() : base(17, 1, "Siri", "siri", PVBIFlagInventory.SIRI_XP, PVBIFlagInventory.SIRI_LEVEL, PVBIFlagInventory.SIRI_DAUBER, PVBIFlagInventory.SIRI_SKIN, StatsActions.SIRI_NEWROUND, ZENMERIAFlagInventory.SIRI_SKINS, ZENMERIAFlagInventory.SIRI_DAUBERS, ZENMERIAFlagInventory.SIRI_POWERS) {}

    public StatsAction extraStatsAction {get { return StatsActions.SIRI_EXTRAS; }}
}
}
