/*
 * Tracks which of the listed games are unlocked, using FlagsController flags keyed by each game's
 * code.
 */
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class GameCatalog {
    public static GameCatalog ME = new GameCatalog();
    private readonly List<ZENMERIAGamee> games;

    /// <summary>
    /// Order matters, because nextUnlockedGame scans this list from front to back.
    /// </summary>
    private GameCatalog() {
        games = new List<ZENMERIAGamee> {
            SiriVBB.ME,
            MonkeyVBB.ME,
            BatVBB.ME
        };
    }

    public bool hasUnlockedGame {get { return nextUnlockedGame() != null; }}

    /// <summary>
    /// Returns the first game in list order that is still locked and whose version tag is at most
    /// VersionTag.VERSION, or null if there is none; hasUnlockedGame checks for that null.
    /// </summary>
    public ZENMERIAGamee nextUnlockedGame() {
        return games.FirstOrDefault(g => isLocked(g) && g.versionTag <= VersionTag.VERSION);
    }

    internal void unlock(ZENMERIAGamee game) {
        FlagsController.ME.produce(game.code);
        FlagsController.ME.produce(game.daubers.nextUnlocked);
        FlagsController.ME.produce(game.skins.nextUnlocked);
    }

    public bool isLocked(ZENMERIAGamee game) {
        return !isUnlocked(game);
    }

    public bool isUnlocked(ZENMERIAGamee game) {
        // Code 1 counts as unlocked even with no flag set.
        return (game.code == 1) || FlagsController.ME.contains(game.code);
    }

    public bool isRecentlyUnlocked(ZENMERIAGamee game) {
        return isUnlocked(game) && FlagsController.ME.isRecent(game.code);
    }
}
}
