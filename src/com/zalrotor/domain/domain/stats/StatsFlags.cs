/*
 * Tracks integer flags as either produced or consumed. Moving a flag into one list removes it from
 * the other, so a flag changed through these methods sits in at most one of them. Both lists are
 * written out, but reading replaces only produces.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.utils;
namespace com.zalrotor.domain.domain.stats
{
  public class StatsFlags : RequestReplyDto
  {
    private readonly List<int> consumes = new List<int>();
    private List<int> produces = new List<int>();

    public bool contains(int flag)
    {
      // Only produced flags count; a consumed or unknown flag gives false.
      return produces.Contains(flag);
    }

    public bool set(int flag, bool value)
    {
      return value ? produce(flag) : consume(flag);
    }

    /// <summary>
    /// Returns true only if the flag was newly added; e.g. produce(5) twice returns true, then
    /// false, and consume(5) afterwards moves it back.
    /// </summary>
    public bool produce(int flag)
    {
      consumes.Remove(flag);

      if(!produces.Contains(flag))
      {
        produces.Add(flag);
        return true;
      }
      return false;
    }

    public bool consume(int flag)
    {
      produces.Remove(flag);

      if(!consumes.Contains(flag))
      {
        consumes.Add(flag);
        return true;
      }
      return false;
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      output.WriteListInt(produces);
      output.WriteListInt(consumes);
    }

    public override void ReadExternal(AMF.IDataInput input)
    {
      // consumes is not read from the stream and keeps whatever it held locally.
      produces = input.ReadListInt();
    }
  }
}
