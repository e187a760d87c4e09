/*
 * Holds a powers and a coins amount tied to one action. Each amount is kept in a Cheater wrapper
 * and exposed as a plain int property. The action is stored as an id and resolved through
 * StatsAction.Get. Serialization writes and reads actionId, powers, coins in that order; clone,
 * nil and coinsEquivalent are derived from those values.
 */
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.stats
{
    public class StatsMoney : RequestReplyDto, Holder
    {
        /// <summary>
        /// The wrappers themselves never change; the amounts change through their value property.
        /// </summary>
        private readonly Cheater powerss = new Cheater(0);
        private readonly Cheater coinss = new Cheater(0);

        private int actionId;

        public StatsMoney() { }

        public StatsMoney(int powers = 0, int coins = 0, StatsAction action = null)
        {
            this.powers = powers;
            this.coins = coins;
            // A null action becomes id 0, the id of StatsAction.DEFAULT.
            this.actionId = action == null ? 0 : action.id;
        }

        public StatsMoney clone()
        {
            // Going through the action property means an unregistered actionId is cloned as 0
            // (DEFAULT), and an error is logged.
            return new StatsMoney(this.powers, this.coins, action);
        }

        public int coinsEquivalent
        {
            get
            {
                // One power is worth 20 coins; e.g. 3 powers and 10 coins gives 10 + 3 * 20 = 70.
                return this.coins + this.powers * 20;
            }
        }


        public bool nil
        {
            get
            {
                // True only when both amounts are exactly zero; negative amounts make it false.
                return coins == 0 && powers == 0;
            }
        }

        public int coins
        {
            get { return coinss.value; }
            set { coinss.value = value; }
        }

        public int powers
        {
            get { return powerss.value; }
            set { powerss.value = value; }
        }

        public override void ReadExternal(AMF.IDataInput input)
        {
            this.actionId = input.ReadInt();
            this.powers = input.ReadInt();
            this.coins = input.ReadInt();
        }

        public override void WriteExternal(AMF.IDataOutput output)
        {
            output.WriteInt(actionId);
            output.WriteInt(powers);
            output.WriteInt(coins);
        }

        public StatsAction action
        {
            get
            {
                return StatsAction.Get(actionId);
            }

            set
            {
                // Needs a non-null action, since its id is read directly.
                actionId = value.id;
            }
        }

        public override string ToString()
        {
            // Only positive parts are shown: coins 5, powers 2, actionId 4 gives "<5c,2p,4a>";
            // coins 0 with powers 2 gives "<,2p>".
            return "<" + (coins > 0 ? coins + "c" : "") + (powers > 0 ? "," + powers + "p" : "") + (actionId > 0 ? "," + actionId + "a" : "") + ">";
        }
    }
}
