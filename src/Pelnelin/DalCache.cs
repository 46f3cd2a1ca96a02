/*
 * Keeps saved values in memory as seven string-keyed dictionaries, one for each value type, and
 * converts them to and from a DalData made of parallel key and value lists. The DalData
 * constructor rebuilds each table by pairing the i-th key with the i-th value, and Serialize walks
 * each table and appends every key and value to matching lists. A round trip therefore keeps each
 * key with its value, though entry order follows the dictionary's enumeration. Int and string
 * lists travel inside DalData's IntList and StringList holders.
 */
using System.Collections.Generic;

namespace Pelnelin
{
    public class DalCache
    {
        public readonly Dictionary<string, int> intTable = new Dictionary<string, int>();
        public readonly Dictionary<string, long> longTable = new Dictionary<string, long>();
        public readonly Dictionary<string, bool> boolTable = new Dictionary<string, bool>();
        public readonly Dictionary<string, string> stringTable = new Dictionary<string, string>();
        public readonly Dictionary<string, float> floatTable = new Dictionary<string, float>();
        public readonly Dictionary<string, List<int>> intListTable = new Dictionary<string, List<int>>();
        public readonly Dictionary<string, List<string>> stringListTable = new Dictionary<string, List<string>>();

        public DalCache()
        {
        }

        /// <summary>
        /// Each key list must be at least as long as its value list, and a duplicate key makes
        /// Dictionary.Add throw, which leaves the cache partly filled.
        /// </summary>
        public DalCache(DalData data)
        {
            DeserializeDic(intTable, data.intKeys, data.intValues);
            DeserializeDic(longTable, data.longKeys, data.longValues);
            DeserializeDic(boolTable, data.boolKeys, data.boolValues);
            DeserializeDic(stringTable, data.stringKeys, data.stringValues);
            DeserializeDic(floatTable, data.floatKeys, data.floatValues);

            for (int i = 0; i < data.intListValues.Count; i++)
            {
                // The table stores a reference to the list inside data, so the cache and the
                // DalData share that list object.
                intListTable.Add(data.intListKeys[i], data.intListValues[i].list);
            }

            for (int i = 0; i < data.stringListValues.Count; i++)
            {
                stringListTable.Add(data.stringListKeys[i], data.stringListValues[i].list);
            }
        }

        public DalData Serialize()
        {
            DalData data = new DalData();

            SerializeDic(intTable, data.intKeys, data.intValues);
            SerializeDic(longTable, data.longKeys, data.longValues);
            SerializeDic(boolTable, data.boolKeys, data.boolValues);
            SerializeDic(stringTable, data.stringKeys, data.stringValues);
            SerializeDic(floatTable, data.floatKeys, data.floatValues);

            foreach (KeyValuePair<string, List<int>> pair in intListTable)
            {
                data.intListKeys.Add(pair.Key);
                // The holder points at the cache's own list, so later edits to that list also show
                // up in the returned DalData.
                data.intListValues.Add(new DalData.IntList { list = pair.Value });
            }

            foreach (KeyValuePair<string, List<string>> pair in stringListTable)
            {
                data.stringListKeys.Add(pair.Key);
                data.stringListValues.Add(new DalData.StringList { list = pair.Value });
            }

            return data;
        }

        /// <summary>
        /// Pairs entries by index and stops at the value count, so any extra keys are ignored.
        /// </summary>
        static void DeserializeDic<T>(Dictionary<string, T> dic, List<string> keys, List<T> values)
        {
            for (int i = 0; i < values.Count; i++)
            {
                dic.Add(keys[i], values[i]);
            }
        }

        /// <summary>
        /// Appends rather than replaces. Serialize always passes the fresh, empty lists of a new
        /// DalData, so index i of keys lines up with index i of values.
        /// </summary>
        static void SerializeDic<T>(Dictionary<string, T> dic, List<string> keys, List<T> values)
        {
            foreach (KeyValuePair<string, T> pair in dic)
            {
                keys.Add(pair.Key);
                values.Add(pair.Value);
            }
        }
    }
}
