// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject (Unity engine): component access,
// enabled state with OnEnable/OnDisable, coroutines, ScriptableObject.CreateInstance.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, onEnabled, started;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name
        {
            get => owner != null ? owner.name : base.name;
            set
            {
                if (owner != null)
                    owner.name = value;
                else
                    base.name = value;
            }
        }
        internal virtual bool EnabledForLifecycle => true;

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledRaw = true;
        internal override bool EnabledForLifecycle => enabledRaw;

        public bool enabled
        {
            get => enabledRaw;
            set
            {
                if (enabledRaw == value)
                    return;
                enabledRaw = value;
                if (owner == null || isAsset || owner.held || !owner.activeInHierarchy)
                    return;
                if (value)
                    Simulation.ActivateComponent(this);
                else
                    Simulation.Disable(this);
            }
        }

        public bool isActiveAndEnabled => enabledRaw && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (destroyed || isAsset || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        /// <summary>
        /// Only the Coroutine overload exists here; Unity's StopCoroutine also takes an IEnumerator
        /// or a method name.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
                routine.Stop();
        }

        /// <summary>
        /// Internal in this stub, so scripts cannot call it, unlike Unity, where StopAllCoroutines
        /// is public.
        /// </summary>
        internal void StopAllCoroutines()
        {
            foreach (var c in Simulation.coroutines.ToArray())
                if (c.owner == this)
                    c.Stop();
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the generic form exists here; Unity also offers CreateInstance by Type and by type
        /// name.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Construct(typeof(T));
            so.Created();
            return so;
        }

        internal static ScriptableObject Construct(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        internal void Created()
        {
            if (isAsset)
                return;
            Simulation.Call(this, "Awake");
            Simulation.Call(this, "OnEnable");
        }

        internal void Destroyed()
        {
            Simulation.Call(this, "OnDisable");
            Simulation.Call(this, "OnDestroy");
        }
    }
}
