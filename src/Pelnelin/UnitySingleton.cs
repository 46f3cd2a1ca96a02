using System;
using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// How UnitySingleton finds its one instance: already in the scene, instantiated from the
    /// prefab at resourcesPath, or added to a new GameObject named after the type. Unless
    /// destroyOnLoad is set, the instance survives scene loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class UnitySingletonAttribute : Attribute
    {
        public enum Type
        {
            ExistsInScene,
            LoadedFromResources,
            CreateOnNewGameObject
        }

        public readonly Type type;
        public readonly bool destroyOnLoad;
        public readonly string resourcesPath;

        public UnitySingletonAttribute(Type type, bool destroyOnLoad = false, string resourcesPath = "")
        {
            this.type = type;
            this.destroyOnLoad = destroyOnLoad;
            this.resourcesPath = resourcesPath;
        }
    }

    /// <summary>
    /// One live instance of T. A destroyed instance reads as null, so the next Instance call finds
    /// or creates a new one. A second instance destroys itself in Awake.
    /// </summary>
    public abstract class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var found = FindObjectOfType<T>();
                    if (found == null)
                        found = Create();
                    if (found != null && instance == null)
                        found.MakeInstance();
                }
                return instance;
            }
        }

        public static void TouchInstance()
        {
            var _ = Instance;
        }

        static UnitySingletonAttribute Attribute
        {
            get { return (UnitySingletonAttribute)typeof(T).GetCustomAttributes(typeof(UnitySingletonAttribute), true)[0]; }
        }

        /// <summary>
        /// Awake of the new object runs inside Instantiate or AddComponent, so it has already
        /// become the instance when this returns.
        /// </summary>
        static T Create()
        {
            var attribute = Attribute;
            switch (attribute.type)
            {
                case UnitySingletonAttribute.Type.LoadedFromResources:
                    return Instantiate(Resources.Load<GameObject>(attribute.resourcesPath)).GetComponent<T>();
                case UnitySingletonAttribute.Type.CreateOnNewGameObject:
                    return new GameObject(typeof(T).Name).AddComponent<T>();
                default:
                    Debug.LogError("UnitySingleton: no " + typeof(T).Name + " in the scene");
                    return null;
            }
        }

        void MakeInstance()
        {
            instance = (T)this;
            if (!Attribute.destroyOnLoad)
                DontDestroyOnLoad(gameObject);
        }

        protected virtual void Awake()
        {
            if (instance != null && instance != this)
            {
                // Deactivated first, so it gets no further messages before the destroy at the
                // end of the frame.
                Debug.Log("UnitySingleton: another " + typeof(T).Name + " exists, destroying " + name);
                gameObject.SetActive(false);
                Destroy(gameObject);
                return;
            }
            if (instance == null)
                MakeInstance();
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
