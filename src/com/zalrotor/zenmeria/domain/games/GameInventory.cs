/*
 * Wraps a game's array of inventory flag ids and uses FlagsController to answer which of them are
 * present or absent.
 */
using System.Linq;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.stats;

namespace com.zalrotor.zenmeria.domain.games {
public class GameInventory {
    public GameInventory(int[] flags) {
        inventory = flags;
    }
    public int[] inventory {get;}
    public int randomUnlocked {get { return RandomUtils.getRandom(FlagsController.ME.absent(inventory.ToList())); }}
    public int nextUnlocked {get { return FlagsController.ME.firstAbsent(inventory.ToList()); }}
    /// <summary>
    /// For example, five flags with a sum of three make hasLocked true.
    /// </summary>
    public bool hasLocked {get { return total > availables; }}
    public int total {get { return inventory.Length; }}
    public int availables {get { return FlagsController.ME.sum(inventory); }}
}
}
