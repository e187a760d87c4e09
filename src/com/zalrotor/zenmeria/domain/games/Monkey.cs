/*
 * Monkey game singleton with version tag 18 and code 2. Siri is always unlocked, so Monkey is the
 * first catalog entry that nextUnlockedGame can return.
 */
using com.zalrotor.domain.domain.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class MonkeyVBB: ZENMERIAGamee, ExtraVBB {
    public static readonly MonkeyVBB ME = new MonkeyVBB();

    public MonkeyVBB() : base(18, 2, "Monkey", "monkey", PVBIFlagInventory.MONKEY_XP, PVBIFlagInventory.MONKEY_LEVEL, PVBIFlagInventory.MONKEY_DAUBER, PVBIFlagInventory.MONKEY_SKIN, StatsActions.MONKEY_NEWROUND, ZENMERIAFlagInventory.MONKEY_SKINS, ZENMERIAFlagInventory.MONKEY_DAUBERS, ZENMERIAFlagInventory.MONKEY_POWERS) {}

    public StatsAction extraStatsAction {get { return StatsActions.MONKEY_EXTRAS; }}
}
}
