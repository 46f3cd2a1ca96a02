// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): assets the host registered by path, else a TextAsset
// read from the data folder (.json, .csv, .txt or .bytes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes => data;
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".json", ".csv", ".txt", ".bytes" };

        public static string DataFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Register(string path, Object asset) => registry[path] = asset;

        public static Object Load(string path)
        {
            if (registry.TryGetValue(path, out var obj) && obj) return obj;
            foreach (var ext in extensions)
            {
                var file = Path.Combine(DataFolder, path + ext);
                if (!File.Exists(file)) continue;
                var asset = Simulation.Asset(() => new TextAsset(File.ReadAllBytes(file)));
                asset.name = Path.GetFileName(path);
                return registry[path] = asset;
            }
            return null;
        }

        public static Object Load(string path, Type type)
        {
            var obj = Load(path);
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(obj) ? obj : null;
        }
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        internal static void Clear() => registry.Clear();
    }
}
