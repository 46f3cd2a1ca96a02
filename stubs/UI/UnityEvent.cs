// Stand-in for UnityEngine.Events (Unity engine): UnityEvent with editor-made (persistent, copied by Instantiate) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A listener wired "in the editor": method name on a target object, with an optional constant argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // The stand-in's own way to wire a listener as the editor would; Instantiate copies and remaps it.
        public void AddPersistentListener(Object target, string methodName, string argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        // Calls each persistent listener whose target still exists, like Unity whatever its enabled state.
        protected void InvokePersistent(object dynamicArg, Type dynamicType)
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target == null || string.IsNullOrEmpty(call.methodName)) continue;
                var method = FindMethod(call.target.GetType(), call.methodName, call.argument, dynamicType, out bool useDynamic);
                if (method == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name);
                    continue;
                }
                var ps = method.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { useDynamic ? dynamicArg : call.argument == null ? null
                    : Convert.ChangeType(call.argument, ps[0].ParameterType, CultureInfo.InvariantCulture) };
                method.Invoke(call.target, args);
            }
        }

        static MethodInfo FindMethod(Type type, string name, string argument, Type dynamicType, out bool useDynamic)
        {
            useDynamic = false;
            MethodInfo noArg = null, oneArg = null;
            foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name != name) continue;
                var ps = m.GetParameters();
                if (ps.Length == 0) noArg = m;
                else if (ps.Length == 1)
                {
                    if (argument == null && dynamicType != null && ps[0].ParameterType.IsAssignableFrom(dynamicType)) { useDynamic = true; return m; }
                    if (ps[0].ParameterType.IsPrimitive || ps[0].ParameterType == typeof(string)) oneArg = m;
                }
            }
            return argument != null ? oneArg ?? noArg : noArg ?? oneArg;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> calls = new List<UnityAction>();
        private List<UnityAction> Calls { get { return calls ?? (calls = new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { Calls.Add(call); }
        public void RemoveListener(UnityAction call) { Calls.Remove(call); }
        public void RemoveAllListeners() { Calls.Clear(); }

        public void Invoke()
        {
            InvokePersistent(null, null);
            foreach (var call in Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        private List<UnityAction<T0>> Calls { get { return calls ?? (calls = new List<UnityAction<T0>>()); } }

        public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Calls.Remove(call); }
        public void RemoveAllListeners() { Calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, typeof(T0));
            foreach (var call in Calls.ToArray()) call(arg0);
        }
    }
}
