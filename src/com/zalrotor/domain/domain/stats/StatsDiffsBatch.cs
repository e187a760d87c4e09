/*
 * Collects StatsDiffs in insertion order and sends them as a single list. ToString reports only
 * the count, e.g. "SDB[3]".
 */
using com.zalrotor.airong.utils;
using System.Collections.Generic;

namespace com.zalrotor.domain.domain.stats
{
    public class StatsDiffsBatch : RequestDto
    {
        private readonly List<StatsDiffs> list = new List<StatsDiffs>();

        public void Add(StatsDiffs diffs)
        {
            list.Add(diffs);
        }

        public override void WriteExternal(AMF.IDataOutput output)
        {
            output.WriteList(list);
        }

        public override string ToString()
        {
            return "SDB[" + list.Count + "]";
        }
    }
}
