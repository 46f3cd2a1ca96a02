// Stand-in for UnityEngine.Object (Unity engine): identity, destroyed-equals-null, Instantiate (hierarchy clone with
// serialized-field copy and reference remap), Destroy, DontDestroyOnLoad, FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objName = "";
        internal bool destroyed;
        internal bool isAsset;

        public Object()
        {
            isAsset = Simulation.assetDepth > 0;
            if (this is ScriptableObject || isAsset)
                Simulation.tracked.Add(this);
        }

        public virtual string name { get => objName; set => objName = value; }
        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- destroyed equals null ----
        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        static bool Same(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Same(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Same(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && Same(this, other as Object);
        }

        public override int GetHashCode()
        {
            return id;
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            return (T)Clone(original, parent, null, default);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            return (T)Clone(original, parent, position, rotation);
        }

        static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion rot)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo != null)
            {
                var clones = new List<GameObject>();
                var rt = CloneTree(srcGo, map, clones).transform;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform))
                        CopyFields(sc, pair.Value, sc.GetType(), map, 0);
                rt.name = srcGo.name + "(Clone)";
                if (parent != null)
                    rt.SetParentRaw(parent);
                if (pos.HasValue || parent == null)
                {
                    rt.position = pos ?? srcGo.transform.position;
                    rt.rotation = pos.HasValue ? rot : srcGo.transform.rotation;
                }
                foreach (var go in clones)
                    Simulation.ActivateComponents(go);
                return (Object)map[original];
            }
            var so = ScriptableObject.Construct(original.GetType());
            map[original] = so;
            CopyFields(original, so, original.GetType(), map, 0);
            so.name = original.name + "(Clone)";
            so.Created();
            return so;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> clones)
        {
            var go = new GameObject(src.name);
            clones.Add(go);
            go.activeSelfRaw = src.activeSelf;
            go.tag = src.tag;
            map[src] = go;
            var st = src.transform;
            if (st is RectTransform)
                go.ReplaceTransform(new RectTransform());
            var t = go.transform;
            t.CopyLocal(st);
            map[st] = t;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                if (c is Behaviour b)
                    ((Behaviour)nc).enabledRaw = b.enabled;
                map[c] = nc;
            }
            foreach (var child in st.children.ToList())
                CloneTree(child.gameObject, map, clones).transform.SetParentRaw(t);
            return go;
        }

        // ---- serialized field copy (Unity's rules) ----
        static readonly object Skip = new object();
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly HashSet<Type> ownBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(RectTransform), typeof(GameObject) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs))
                return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && !ownBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
                        continue;
                    // stand-in engine types keep all their state, as Unity's native components do
                    if (t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (var f in SerializedFields(type))
            {
                var v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip)
                    f.SetValue(dst, v);
            }
        }

        internal static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
                return false;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return SerializableType(t.GetGenericArguments()[0]);
            if (t.Assembly == stubs)
                return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field value, including one of a serializable class type, stays null in the
            // clone here, whereas Unity's serializer does not keep null for such class fields and
            // gives the clone a fresh instance.
            if (v == null)
                return null;
            if (v is Object o)
                return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string)
                return v;
            if (!SerializableType(t) || depth > 10)
                return Skip;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = CopyValue(a.GetValue(i), map, depth + 1);
                    if (e != Skip)
                        na.SetValue(e, i);
                }
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                var et = t.GetGenericArguments()[0];
                foreach (var e in list)
                {
                    var c = CopyValue(e, map, depth + 1);
                    nl.Add(c == Skip ? (et.IsValueType ? Activator.CreateInstance(et) : null) : c);
                }
                return nl;
            }
            object copy;
            if (t.IsValueType)
                copy = v;   // a fresh box from GetValue
            else
            {
                try
                {
                    copy = Activator.CreateInstance(t, true);
                }
                catch (MissingMethodException)
                {
                    copy = RuntimeHelpers.GetUninitializedObject(t);
                }
            }
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!obj || AssetGuard(obj))
                return;
            Simulation.pendingDestroys.Add((obj, Time.timeAsDouble + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!AssetGuard(obj))
                DestroyNow(obj);
        }

        static bool AssetGuard(Object obj)
        {
            if (obj != null && obj.isAsset)
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
            return obj != null && obj.isAsset;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
                go.DestroyTree();
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted: " + obj.name);
            else if (obj is Component c)
                c.gameObject.DestroyComponent(c);
            else
            {
                if (obj is ScriptableObject so && !obj.isAsset)
                    so.Destroyed();
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object
        {
            // Both finders search only components, so asking for GameObject yields null or an
            // empty array here, while Unity's FindObjectOfType and FindObjectsOfType also return
            // loaded GameObjects.
            return (T)Simulation.FindLive(typeof(T)).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Simulation.FindLive(typeof(T)).Cast<T>().ToArray();
        }
    }
}
