/*
 * Registry of numeric action ids. Each StatsAction constructor registers the new instance in a
 * static dictionary and throws if the id is already taken. Get looks an id up, logging an error
 * and returning DEFAULT (id 0) when it is not registered.
 */
using com.zalrotor.airong.utils;
using System.Collections.Generic;

namespace com.zalrotor.domain.domain.stats
{
    public class StatsAction
    {
        public readonly int id;
        public string name;

        /// <summary>
        /// Must stay above the static instances: static initializers run in textual order, so the
        /// constructors below need this dictionary to exist already.
        /// </summary>
        private static readonly Dictionary<int, StatsAction> hash = new Dictionary<int, StatsAction>();

        public static readonly StatsAction DEFAULT = new StatsAction(0);
        public static readonly StatsAction ENERGY_BONUS = new StatsAction(4);
        public static readonly StatsAction PAGE_LIKE = new StatsAction(20);

        public static StatsAction Get(int id)
        {
            if (hash.TryGetValue(id, out StatsAction value))
            {
                return value;
            }

            global::com.zalrotor.airong.utils.Utils.logError("action id not found", false);
            return DEFAULT;
        }

        public StatsAction(int id)
        {
            this.id = id;

            // name is not set yet at this point, so the message effectively shows only the id.
            if (hash.ContainsKey(id))
                throw new System.Exception("duplicated action:" + id + ":" + name);

            hash[id] = this;
        }

        public override string ToString()
        {
            return "StatsAction[" + id + "," + name + "]";
        }
    }
}
