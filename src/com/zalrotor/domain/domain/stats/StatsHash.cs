/*
 * Wraps an int-to-int dictionary that is read from and written to the AMF stream as a whole,
 * replacing the table on each read.
 */
using System.Collections.Generic;
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.stats
{
  public class StatsHash : RequestReplyDto
  {
    private Dictionary<int, int> table = new Dictionary<int, int>();

    public override void ReadExternal(AMF.IDataInput input)
    {
      table = input.ReadDictionaryInt2();
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      output.WriteDictionaryInt2(table);
    }

    public override string ToString()
    {
      return "StatsHash[" + table + "]";
    }
  }
}
