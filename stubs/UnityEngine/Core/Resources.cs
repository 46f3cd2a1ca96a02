// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): assets the host registered by path, else a TextAsset
// read from the data folder (.json or .csv).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        static readonly string dataFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Register(string path, Object asset)
        {
            registry[path] = asset;
        }

        public static Object Load(string path)
        {
            if (registry.TryGetValue(path, out var obj))
                return obj;
            // Only .json and .csv files load as a TextAsset here, whereas Unity also loads .txt,
            // .bytes, .xml and other text extensions from a Resources folder.
            foreach (var ext in new[] { ".json", ".csv" })
            {
                var file = Path.Combine(dataFolder, path + ext);
                if (!File.Exists(file))
                    continue;
                var asset = Simulation.Asset(() => new TextAsset(File.ReadAllText(file)));
                asset.name = Path.GetFileName(path);
                return registry[path] = asset;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        internal static void Clear()
        {
            registry.Clear();
        }
    }
}
