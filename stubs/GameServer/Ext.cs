// Part of the game server stand-in: one Dto of the game on the wire, as an AMF3 externalizable object under its
// alias. The server does not know the game's classes: it reads a client's Dto by the order of its WriteExternal
// (one letter a field: o an AMF3 value, i a raw int, b a raw bool, f a raw float) and writes a reply in the order of
// the client's ReadExternal, each int, bool and float field raw and any other as an AMF3 value.
using System.Collections.Generic;
using System.IO;
using AMF;

namespace GameServer
{
    public sealed class Ext : IExternalizable
    {
        static readonly Dictionary<string, string> fieldsOf = new Dictionary<string, string>
        {
            ["c"] = "oo", ["p"] = "ooof", ["u"] = "oooio", ["he"] = "ooooiobob", ["crh"] = "oooo", ["crf"] = "oooooo",
            ["cre"] = "oo", ["crp"] = "oo", ["crld"] = "ooooo", ["crlv"] = "oooooobo", ["pg"] = "ooi", ["ep"] = "i",
            ["afa"] = "o", ["fpc"] = "", ["ptn"] = "o", ["pnr"] = "ooo", ["rg"] = "o", ["aa"] = "", ["feed"] = "o", ["dump"] = "ooobo",
            ["rpw"] = "o", ["ifws"] = "o", ["ifw"] = "ii", ["stfw"] = "io", ["g"] = "oo", ["dib"] = "o", ["di"] = "iiiii",
            ["mobp"] = "oo", ["br"] = "", ["bc"] = "", ["lut"] = "oooooo", ["jr"] = "o", ["jj"] = "oi", ["jn"] = "oio",
            ["moh"] = "o", ["sih"] = "o", ["bah"] = "o", ["mon"] = "", ["sir"] = "", ["bat"] = "",
        };

        public readonly string alias;
        public readonly List<object> fields;
        readonly string reads;

        public Ext(string alias, params object[] fields) { this.alias = alias; this.fields = new List<object>(fields); }

        Ext(string alias, string reads) : this(alias) { this.reads = reads; }

        public static IExternalizable Create(string alias) =>
            new Ext(alias, fieldsOf.TryGetValue(alias, out var reads) ? reads : throw new InvalidDataException("unknown alias " + alias));

        public object this[int i] => fields[i];

        public int Int(int i) => System.Convert.ToInt32(fields[i]);

        public void ReadExternal(IDataInput input)
        {
            foreach (var kind in reads)
                fields.Add(kind == 'i' ? input.ReadInt() : kind == 'b' ? input.ReadBoolean() : kind == 'f' ? input.ReadFloat() : input.ReadObject());
        }

        public void WriteExternal(IDataOutput output)
        {
            foreach (var field in fields)
                switch (field)
                {
                    case int i: output.WriteInt(i); break;
                    case bool b: output.WriteBoolean(b); break;
                    case float f: output.WriteFloat(f); break;
                    default: output.WriteObject(field); break;
                }
        }

        public override string ToString() => alias + "[" + string.Join(",", fields) + "]";
    }
}
