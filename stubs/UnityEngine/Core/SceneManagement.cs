// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes the host registered by name, built in code; a load
// takes effect at the start of the next Simulation.Step().
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;
        readonly int index;
        internal Scene(string name, int buildIndex) { sceneName = name; index = buildIndex; }
        public string name => sceneName;
        public int buildIndex => index;
        public bool IsValid() => sceneName != null;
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

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            if (!scenes.Any(s => s.name == sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = sceneName;
        }
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(scenes[sceneBuildIndex].name);

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            foreach (var g in Simulation.gameObjects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.dontDestroyOnLoad) Object.DestroyNow(g);
            int index = scenes.FindIndex(s => s.name == name);
            active = new Scene(name, index);
            Time.levelLoadD = Time.timeD;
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
