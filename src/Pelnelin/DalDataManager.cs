/*
 * Offers static typed get and set calls over a single DalCache that is loaded the first time Cache
 * is read. Setters and getters only touch that in-memory cache, so changes reach disk only when
 * Save is called. Save turns the cache into DalData, then into JSON with JsonUtility, and writes
 * that one string with BinaryFormatter to a file under Application.persistentDataPath. Load
 * reverses those steps, and Reset deletes the file and drops the cache, so the next access starts
 * empty.
 */
using System;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace Pelnelin
{
    public static class DalDataManager
    {
        public const string FILE_NAME = "pelnelin.data";
        
        public static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
        }

        /// <summary>
        /// A null value means nothing is loaded yet; the Cache getter and Reset both depend on
        /// this.
        /// </summary>
        static DalCache cache;
        public static DalCache Cache
        {
            get
            {
                if (cache == null)
                    Load();

                return cache;
            }
        }

        // The save file only ever holds a single string; any other type is refused.
        sealed class StringOnlyBinder : SerializationBinder
        {
            /// <summary>
            /// Any record in the file that needs a type lookup ends up here and stops
            /// deserialization with an exception, which propagates out of Load.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
        }

        // Serializes everything to a file.
        public static void Save()
        {
            // Reading Cache here means a Save before any other access first loads the existing
            // file, then writes it back.
            string json = JsonUtility.ToJson(Cache.Serialize());

            BinaryFormatter bf = new BinaryFormatter();
            using FileStream fs = File.Create(FilePath);

            bf.Serialize(fs, json);
            fs.Close();
        }

        // Loads all the saved data from the file into the cache.
        public static void Load()
        {
            // Once a cache exists, further calls have no effect, so an explicit Load can never
            // overwrite unsaved in-memory changes.
            if (cache != null) return;
            
            if (File.Exists(FilePath))
            {
                DalData data = new DalData();

                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new StringOnlyBinder();
                using FileStream fs = File.Open(FilePath, FileMode.Open);
                // If the file is corrupt or holds another type, the exception leaves cache null,
                // so the next read of Cache tries the file again.
                string json = (string)bf.Deserialize(fs);

                // Fields missing from the JSON keep the empty lists that new DalData starts with,
                // so the DalCache constructor never sees null lists.
                JsonUtility.FromJsonOverwrite(json, data);
                fs.Close();

                cache = new DalCache(data);
            }
            else
            {
                cache = new DalCache();
            }
        }

        // Removes the file with all the saved data.
        public static void Reset()
        {
            if (File.Exists(FilePath))
                File.Delete(FilePath);
            // Unsaved values are discarded, and the next read of Cache finds no file and creates
            // an empty cache.
            cache = null;
        }

        /// <summary>
        /// Setters add the key or overwrite the value already stored under it, but only in memory
        /// until Save runs.
        /// </summary>
        public static void SetInt(string key, int val)
        {
            Cache.intTable[key] = val;
        }

        public static void SetBool(string key, bool val)
        {
            Cache.boolTable[key] = val;
        }

        public static void SetLong(string key, long val)
        {
            Cache.longTable[key] = val;
        }

        public static void SetString(string key, string val)
        {
            Cache.stringTable[key] = val;
        }

        public static void SetFloat(string key, float val)
        {
            Cache.floatTable[key] = val;
        }

        public static void SetIntList(string key, List<int> val)
        {
            Cache.intListTable[key] = val;
        }

        public static void SetStringList(string key, List<string> val)
        {
            Cache.stringListTable[key] = val;
        }

        public static int GetInt(string key, int defVal = 0)
        {
            return GetVal(Cache.intTable, key, defVal);
        }

        public static bool GetBool(string key, bool defVal = false)
        {
            return GetVal(Cache.boolTable, key, defVal);
        }

        public static long GetLong(string key, long defVal = 0)
        {
            return GetVal(Cache.longTable, key, defVal);
        }

        public static string GetString(string key, string defVal = "")
        {
            return GetVal(Cache.stringTable, key, defVal);
        }

        /// <summary>
        /// Unlike the other getters, this one has no default value, so callers must always pass
        /// one.
        /// </summary>
        public static float GetFloat(string key, float defVal)
        {
            return GetVal(Cache.floatTable, key, defVal);
        }

        /// <summary>
        /// On a miss, an empty list is created and stored. The stored list itself is returned, so a
        /// caller who adds to it changes the cache directly.
        /// </summary>
        public static List<int> GetIntList(string key)
        {
            if (!Cache.intListTable.ContainsKey(key))
                Cache.intListTable[key] = new List<int>();

            return Cache.intListTable[key];
        }

        public static List<string> GetStringList(string key)
        {
            if (!Cache.stringListTable.ContainsKey(key))
                Cache.stringListTable[key] = new List<string>();

            return Cache.stringListTable[key];
        }

        /// <summary>
        /// On a miss, the default is written into the table, so it gets saved and wins over later
        /// defaults. For example, GetInt("a", 5) followed by GetInt("a", 7) returns 5 both times.
        /// </summary>
        static T GetVal<T>(Dictionary<string, T> dic, string key, T def)
        {
            if (dic.ContainsKey(key))
                return dic[key];

            dic[key] = def;
            return def;
        }

        public static string Dump()
        {
            // Produces the same JSON that Save writes, without touching the file.
            return JsonUtility.ToJson(Cache.Serialize());
        }
    }
}
