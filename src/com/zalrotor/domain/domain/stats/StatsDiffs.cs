/*
 * Request that carries coin and power changes for one action, plus the remote counterparts. A null
 * action is stored as id -1, unlike StatsMoney, which uses 0.
 */
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.stats
{
    public class StatsDiffs : RequestDto
    {
        public readonly int action;
        public readonly int coins;
        public readonly int powers;
        public readonly int remoteCoins;
        public readonly int remotePowers;

        public StatsDiffs(StatsAction saction = null, int coins = 0, int powers = 0, int remoteCoins = 0, int remotePowers = 0)
        {
            this.action = saction == null ? -1 : saction.id;
            this.coins = coins;
            this.powers = powers;
            this.remoteCoins = remoteCoins;
            this.remotePowers = remotePowers;
        }

        public override void WriteExternal(AMF.IDataOutput output)
        {
            // The wire order is powers, coins, action, remotePowers, remoteCoins, which differs
            // from the constructor's parameter order; the receiver depends on this order.
            output.WriteInt(powers);
            output.WriteInt(coins);
            output.WriteInt(action);
            output.WriteInt(remotePowers);
            output.WriteInt(remoteCoins);
        }
    }
}
