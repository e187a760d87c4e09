// Stands in for the AMF namespace of the UCSS client: the externalizable contract of AMF3 (flash.utils
// IExternalizable/IDataInput/IDataOutput), with the non-standard members the project's Dtos call, and the AMF3
// reader and writer that implement them (shared with the game server stand-in). As in Flash, WriteInt/WriteBoolean/
// WriteFloat write raw bytes (big-endian) and WriteObject an AMF3 value; lists are AMF3 arrays, dictionaries AMF3
// Dictionaries, and an externalizable object is written under its alias, its body by its own WriteExternal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace AMF
{
    /// <summary>
    /// The reader keeps tables of strings, objects and traits so that AMF3 back-references resolve
    /// to what was read earlier. The writer writes every string and object inline and never emits a
    /// reference.
    /// </summary>
    public interface IExternalizable
    {
        void ReadExternal(IDataInput input);
        void WriteExternal(IDataOutput output);
    }

    public interface IDataInput
    {
        object ReadObject();
        int ReadInt();
        bool ReadBoolean();
        float ReadFloat();
        /// <summary>Reads the next value as a T (an object, or a value converted to T).</summary>
        T Read<T>();
        /// <summary>Reads a T that stands for a known instance: its normalize() gives that instance.</summary>
        T ReadNormalized<T>();
        List<T> ReadList<T>();
        List<int> ReadListInt();
        Dictionary<K, V> ReadDictionary<K, V>();
        Dictionary<int, int> ReadDictionaryInt2();
    }

    public interface IDataOutput
    {
        void WriteObject(object value);
        void WriteInt(int value);
        void WriteBoolean(bool value);
        void WriteFloat(float value);
        void WriteList(IEnumerable list);
        void WriteListInt(IEnumerable<int> list);
        void WriteDictionary(IDictionary dictionary);
        void WriteDictionaryInt2(IDictionary<int, int> dictionary);
        /// <summary>Writes each value in turn, as WriteObject would.</summary>
        void WriteBatch(params object[] values);
    }

    public class Amf3Writer : IDataOutput
    {
        readonly Stream s;
        readonly Func<object, string> aliasOf;

        public Amf3Writer(Stream s, Func<object, string> aliasOf) { this.s = s; this.aliasOf = aliasOf; }

        public void WriteInt(int value) => Raw(BitConverter.GetBytes(value));
        public void WriteBoolean(bool value) => s.WriteByte(value ? (byte)1 : (byte)0);
        public void WriteFloat(float value) => Raw(BitConverter.GetBytes(value));
        public void WriteList(IEnumerable list) => WriteObject(list);
        public void WriteListInt(IEnumerable<int> list) => WriteObject(list);
        public void WriteDictionary(IDictionary dictionary) => WriteObject(dictionary);
        public void WriteDictionaryInt2(IDictionary<int, int> dictionary) => WriteObject(dictionary);
        public void WriteBatch(params object[] values) { foreach (var v in values) WriteObject(v); }

        public void WriteObject(object value)
        {
            switch (value)
            {
                case null: s.WriteByte(1); break;
                case bool b: s.WriteByte(b ? (byte)3 : (byte)2); break;
                case string str: s.WriteByte(6); Str(str); break;
                case sbyte or byte or short or ushort or int or uint or long:
                    long l = Convert.ToInt64(value);
                    if (l >= -0x10000000 && l < 0x10000000) { s.WriteByte(4); U29((int)l); }
                    else Double(l);
                    break;
                case float or double or decimal or ulong: Double(Convert.ToDouble(value, CultureInfo.InvariantCulture)); break;
                case IExternalizable e:
                    s.WriteByte(0x0A); U29(7); Str(aliasOf(e) ?? throw new InvalidOperationException("no alias for " + e.GetType()));
                    e.WriteExternal(this);
                    break;
                case IDictionary d:
                    s.WriteByte(0x11); U29(d.Count << 1 | 1); s.WriteByte(0);
                    foreach (DictionaryEntry kv in d) { WriteObject(kv.Key); WriteObject(kv.Value); }
                    break;
                case IEnumerable list:
                    var items = list.Cast<object>().ToList();
                    s.WriteByte(9); U29(items.Count << 1 | 1); U29(1);
                    foreach (var item in items) WriteObject(item);
                    break;
                default: throw new NotSupportedException("AMF3 cannot write " + value.GetType());
            }
        }

        void Double(double d) { s.WriteByte(5); Raw(BitConverter.GetBytes(d)); }

        void Raw(byte[] little) { Array.Reverse(little); s.Write(little, 0, little.Length); }

        void Str(string str)
        {
            var bytes = Encoding.UTF8.GetBytes(str);
            U29(bytes.Length << 1 | 1);
            s.Write(bytes, 0, bytes.Length);
        }

        void U29(int v)
        {
            v &= 0x1FFFFFFF;
            if (v >= 0x200000) { s.WriteByte((byte)(v >> 22 | 0x80)); s.WriteByte((byte)(v >> 15 | 0x80)); s.WriteByte((byte)(v >> 8 | 0x80)); s.WriteByte((byte)v); return; }
            if (v >= 0x4000) s.WriteByte((byte)(v >> 14 | 0x80));
            if (v >= 0x80) s.WriteByte((byte)(v >> 7 | 0x80));
            s.WriteByte((byte)(v & 0x7F));
        }
    }

    public class Amf3Reader : IDataInput
    {
        class Traits { public string name; public bool ext, dyn; public string[] members; }

        readonly Stream s;
        readonly Func<string, IExternalizable> create;
        readonly List<string> strings = new List<string>();
        readonly List<object> objects = new List<object>();
        readonly List<Traits> traits = new List<Traits>();

        /// <param name="create">makes an empty object for an alias, to be filled by its ReadExternal</param>
        public Amf3Reader(Stream s, Func<string, IExternalizable> create) { this.s = s; this.create = create; }

        public int ReadInt() => BitConverter.ToInt32(Raw(4), 0);
        public bool ReadBoolean() => Byte() != 0;
        public float ReadFloat() => BitConverter.ToSingle(Raw(4), 0);
        public T Read<T>() => (T)To(ReadObject(), typeof(T));
        public List<T> ReadList<T>() => ((IEnumerable)ReadObject())?.Cast<object>().Select(o => (T)To(o, typeof(T))).ToList();
        public List<int> ReadListInt() => ReadList<int>();
        public Dictionary<int, int> ReadDictionaryInt2() => ReadDictionary<int, int>();

        public T ReadNormalized<T>()
        {
            var value = ReadObject();
            var normalize = value?.GetType().GetMethod("normalize", Type.EmptyTypes);
            return (T)(normalize != null ? normalize.Invoke(value, null) : value);
        }

        public Dictionary<K, V> ReadDictionary<K, V>()
        {
            var value = ReadObject();
            if (value == null) return null;
            var result = new Dictionary<K, V>();
            foreach (DictionaryEntry kv in (IDictionary)value) result[(K)To(kv.Key, typeof(K))] = (V)To(kv.Value, typeof(V));
            return result;
        }

        public object ReadObject()
        {
            int marker = Byte();
            switch (marker)
            {
                case 0: case 1: return null;
                case 2: return false;
                case 3: return true;
                case 4: int i = U29(); return (i & 0x10000000) != 0 ? i - 0x20000000 : i;
                case 5: return BitConverter.ToDouble(Raw(8), 0);
                case 6: return Str();
                case 9: return Array();
                case 0x0A: return Object();
                case 0x11: return Dictionary();
                default: throw new InvalidDataException("AMF3 marker not read: " + marker);
            }
        }

        object Array()
        {
            int h = U29();
            if ((h & 1) == 0) return objects[h >> 1];
            var list = new List<object>();
            objects.Add(list);
            while (Str() != "") ReadObject();
            for (int n = h >> 1; n > 0; n--) list.Add(ReadObject());
            return list;
        }

        object Object()
        {
            int h = U29();
            if ((h & 1) == 0) return objects[h >> 1];
            Traits t;
            if ((h & 2) == 0) t = traits[h >> 2];
            else
            {
                t = new Traits { ext = (h & 4) != 0, dyn = (h & 8) != 0, name = Str() };
                t.members = Enumerable.Range(0, t.ext ? 0 : h >> 4).Select(_ => Str()).ToArray();
                traits.Add(t);
            }
            if (t.ext)
            {
                var e = create(t.name) ?? throw new InvalidDataException("unknown AMF3 alias " + t.name);
                objects.Add(e);
                e.ReadExternal(this);
                return e;
            }
            var d = new Dictionary<string, object>();
            objects.Add(d);
            foreach (var m in t.members) d[m] = ReadObject();
            if (t.dyn) for (var k = Str(); k != ""; k = Str()) d[k] = ReadObject();
            return d;
        }

        object Dictionary()
        {
            int h = U29();
            if ((h & 1) == 0) return objects[h >> 1];
            Byte();
            var d = new Dictionary<object, object>();
            objects.Add(d);
            for (int n = h >> 1; n > 0; n--) { var k = ReadObject(); d[k] = ReadObject(); }
            return d;
        }

        static object To(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            return value is IConvertible ? Convert.ChangeType(value, type, CultureInfo.InvariantCulture) : value;
        }

        string Str()
        {
            int h = U29();
            if ((h & 1) == 0) return strings[h >> 1];
            if (h >> 1 == 0) return "";
            var str = Encoding.UTF8.GetString(Bytes(h >> 1));
            strings.Add(str);
            return str;
        }

        int U29()
        {
            int v = 0;
            for (int n = 0; n < 3; n++)
            {
                int b = Byte();
                if (b < 0x80) return v << 7 | b;
                v = v << 7 | b & 0x7F;
            }
            return v << 8 | Byte();
        }

        int Byte() { int b = s.ReadByte(); return b >= 0 ? b : throw new EndOfStreamException(); }

        byte[] Bytes(int n) { var b = new byte[n]; s.ReadExactly(b, 0, n); return b; }

        byte[] Raw(int n) { var b = Bytes(n); System.Array.Reverse(b); return b; }
    }
}
