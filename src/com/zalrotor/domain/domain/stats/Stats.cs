/*
 * Stats bundles money, hash and flags into one request/reply DTO, reading and writing them as
 * three objects in the same fixed order. Its nested Command hands each received Stats to
 * MainStats.MEE.setStats.
 */
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.stats
{
    public class Stats : RequestReplyDto
    {
        public StatsMoney money = new StatsMoney();
        public StatsHash hash = new StatsHash();
        public StatsFlags flags = new StatsFlags();

        public override void ReadExternal(AMF.IDataInput input)
        {
            // The casts assume the stream holds the money, hash and flags objects in this order,
            // matching WriteExternal.
            money = (StatsMoney)input.ReadObject();
            hash = (StatsHash)input.ReadObject();
            flags = (StatsFlags)input.ReadObject();
        }

        public override void WriteExternal(AMF.IDataOutput output)
        {
            output.WriteObject(money);
            output.WriteObject(hash);
            output.WriteObject(flags);
        }

        public override string ToString()
        {
            // hash is left out of the text.
            return "Stats[" + money + "," + flags + "]";
        }

        public class Command : RemoteCommand
        {
            public void Execute(Dto dto)
            {
                // The `as` cast turns any non-Stats dto into null, and that null is passed on.
                MainStats.MEE.setStats(dto as Stats);
            }
        }
    }
}
