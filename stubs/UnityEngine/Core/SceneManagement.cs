// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes the host registered by name, built in code; a load
// takes effect at the start of the next Simulation.Step().
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name => sceneName;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static string pending;

        public static void Register(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }

        public static Scene GetActiveScene()
        {
            // Before the first load this returns a default Scene whose name is null, whereas Unity
            // always has an active scene.
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            if (!scenes.Any(s => s.name == sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            var name = pending;
            pending = null;
            foreach (var g in Simulation.gameObjects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.dontDestroyOnLoad)
                    Object.DestroyNow(g);
            int index = scenes.FindIndex(s => s.name == name);
            active = new Scene(name);
            Simulation.Build(scenes[index].build);
        }

        internal static void Clear()
        {
            scenes.Clear();
            pending = null;
            active = default;
        }
    }
}
