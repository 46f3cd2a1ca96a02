// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tags, Find, destruction of a hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool dontDestroyOnLoad;
        internal bool held;     // created during a scene build: lifecycle waits until the build returns

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Simulation.Created(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components)
                AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, whose setter throws for a
        /// tag that is not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                    return false;
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfRaw)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value)
                return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            if (was != activeInHierarchy)
                Simulation.ActiveChanged(this, !was);
        }

        // ---- components ----
        internal void Attach(Component c)
        {
            c.owner = this;
            c.isAsset = isAsset;
            components.Add(c);
            if (!isAsset)
                Simulation.components.Add(c);
        }

        internal void ReplaceTransform(RectTransform rt)
        {
            var old = transform;
            rt.owner = this;
            rt.isAsset = isAsset;
            rt.CopyLocal(old);
            rt.parentRaw = old.parentRaw;
            if (old.parentRaw != null)
                old.parentRaw.children[old.parentRaw.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children)
                ch.parentRaw = rt;
            components[0] = rt;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
                return transform;
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                    ReplaceTransform(new RectTransform());
                return transform;
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.Name + " to " + name);
                return null;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            {
                Debug.LogWarning("Can't add component '" + type.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null)
                    AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Simulation.ActivateComponent(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (var ch in transform.children.ToList())
                foreach (var g in ch.gameObject.Subtree(includeInactive))
                    yield return g;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Subtree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        // ---- find ----
        // By name; active objects only.
        public static GameObject Find(string name)
        {
            // Only an exact name matches here, unlike Unity, which also takes a path containing
            // '/' and walks the hierarchy along it.
            return Simulation.gameObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        // ---- destruction ----
        internal void DestroyTree()
        {
            if (destroyed)
                return;
            var all = Subtree(true).ToList();
            if (!isAsset)
            {
                foreach (var g in all)
                    Simulation.Deactivate(g);
                foreach (var g in all)
                    foreach (var c in g.components.ToList())
                        if (c.awoken)
                            Simulation.Call(c, "OnDestroy");
            }
            var p = transform.parentRaw;
            if (p != null)
                p.children.Remove(transform);
            transform.parentRaw = null;
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components)
                    c.destroyed = true;
            }
        }

        internal void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (!isAsset)
            {
                Simulation.Disable(c);
                if (c is MonoBehaviour mb)
                    mb.StopAllCoroutines();
                if (c.awoken)
                    Simulation.Call(c, "OnDestroy");
            }
            components.Remove(c);
            c.destroyed = true;
        }
    }
}
