// Stand-in for Unity's player loop (the stand-in's own host API, not Unity's): simulated frames and time, lifecycle
// messages by reflection (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutine
// resumption, deferred Destroy, assets, test reset. Also UnityEngine.Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Simulation
    {
        public const float FrameTime = 1f / 60f;
        internal static event Action OnFrame;

        internal static int frame, fixedStep, assetDepth, buildDepth;
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        internal static readonly List<Object> tracked = new List<Object>();     // ScriptableObjects and assets
        static readonly List<GameObject> heldObjects = new List<GameObject>();

        public static T Asset<T>(Func<T> build)
        {
            assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                assetDepth--;
            }
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++)
                Step();
        }

        public static void Step()
        {
            gameObjects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            SceneManager.LoadPending();
            frame++;
            Time.Advance(FrameTime);
            Input.BeginFrame();

            foreach (var c in components.ToArray())
                if (c.onEnabled && !c.started && !c.destroyed)
                {
                    c.started = true;
                    Call(c, "Start");
                }

            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-6)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                fixedStep++;
                Time.inFixed = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Resume(Coroutine.Wait.Fixed);
                }
                finally
                {
                    Time.inFixed = false;
                }
            }
            Broadcast("Update");
            Resume(Coroutine.Wait.Frame);
            Resume(Coroutine.Wait.Seconds);
            try
            {
                if (OnFrame != null)
                    OnFrame();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Broadcast("LateUpdate");
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroys.Where(p => p.at <= Time.timeD + 1e-6).ToList();
                if (due.Count == 0)
                    break;
                pendingDestroys.RemoveAll(p => p.at <= Time.timeD + 1e-6);
                foreach (var p in due)
                    Object.DestroyNow(p.obj);
            }
            Input.EndFrame();
        }

        static void Broadcast(string message)
        {
            foreach (var c in components.ToArray())
                if (c.onEnabled && c.started && !c.destroyed)
                    Call(c, message);
        }

        static void Resume(Coroutine.Wait phase)
        {
            foreach (var c in coroutines.ToArray())
                if (c.Due(phase))
                    c.Advance();
        }

        public static void Reset()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                var roots = gameObjects.Where(g => !g.destroyed && g.transform.parent == null).ToList();
                var rest = tracked.Where(o => !o.destroyed).ToList();
                if (roots.Count == 0 && rest.Count == 0)
                    break;
                foreach (var g in roots)
                    Object.DestroyNow(g);
                foreach (var o in rest)
                    Object.DestroyNow(o is GameObject g ? g.transform.root.gameObject : o);
            }
            foreach (var c in coroutines.ToArray())
                c.Stop();
            gameObjects.Clear();
            components.Clear();
            pendingDestroys.Clear();
            tracked.Clear();
            heldObjects.Clear();
            frame = fixedStep = assetDepth = buildDepth = 0;
            SceneManager.Clear();
            Resources.Clear();
            Time.Clear();
            Input.Clear();
            PlayerPrefs.Drop();
            Application.Clear();
        }

        // ---- creation, activation ----
        internal static void Created(GameObject go)
        {
            if (go.isAsset)
                return;
            gameObjects.Add(go);
            if (buildDepth > 0)
            {
                go.held = true;
                heldObjects.Add(go);
            }
        }

        internal static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                buildDepth--;
            }
            var held = heldObjects.ToList();
            heldObjects.Clear();
            foreach (var g in held)
                g.held = false;
            foreach (var g in held)
                ActivateComponents(g);
        }

        internal static void ActivateComponents(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                ActivateComponent(c);
        }

        // Awake if not yet, then OnEnable if enabled, when its object is active in the hierarchy.
        internal static void ActivateComponent(Component c)
        {
            var go = c.owner;
            if (c.destroyed || c.isAsset || go.held || !go.activeInHierarchy || c is Transform)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!c.destroyed && !c.onEnabled && c.EnabledForLifecycle && go.activeInHierarchy)
            {
                c.onEnabled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb)
                    mb.StopAllCoroutines();
            }
        }

        // The subtree of go changed its activeInHierarchy: run the lifecycle on the objects whose state changed.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset)
                return;
            if (nowActive)
                ActivateComponents(go);
            else
                Deactivate(go);
            foreach (var ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelfRaw)
                    ActiveChanged(ch.gameObject, nowActive);
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.owner.activeInHierarchy).ToList();
        }

        internal static void QuitMessage()
        {
            foreach (var c in components.ToArray())
                if (c.awoken && !c.destroyed)
                    Call(c, "OnApplicationQuit");
        }

        // ---- messages by reflection ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m))
                return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static void Call(Object target, string name)
        {
            var m = Find(target.GetType(), name);
            if (m == null)
                return;
            object result;
            try
            {
                result = m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            if (result is IEnumerator routine && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                mb.StartCoroutine(routine);
        }
    }

    public static class Time
    {
        internal static double timeD, unscaledTimeD, fixedTimeD;
        internal static bool inFixed;
        static float frameDelta;

        public static float time => inFixed ? (float)fixedTimeD : (float)timeD;
        internal static double timeAsDouble => inFixed ? fixedTimeD : timeD;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            // Each frame advances by exactly FrameTime times timeScale (1/60 s at scale 1), unlike
            // Unity, where deltaTime follows the measured frame time and is capped by
            // Time.maximumDeltaTime.
            frameDelta = dt * timeScale;
            timeD += frameDelta;
            unscaledTimeD += dt;
        }

        internal static void Clear()
        {
            timeD = unscaledTimeD = fixedTimeD = 0;
            frameDelta = 0;
            inFixed = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
