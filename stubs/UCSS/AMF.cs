// Stands in for the AMF namespace of the UCSS client: the externalizable contract of AMF3 (flash.utils
// IExternalizable/IDataInput/IDataOutput), with the non-standard members the project's Dtos call.
// Declarations only for now: the AMF3 reader/writer that implements them comes with the HTTP step.
using System.Collections;
using System.Collections.Generic;

namespace AMF
{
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
        /// <summary>Reads a T that the stream may give as a reference (its id) instead of the full object.</summary>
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
}
