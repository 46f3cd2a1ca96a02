// Stand-in for UnityEngine.Events (Unity engine): UnityEvent with editor-made (persistent, copied by Instantiate) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A listener wired "in the editor": method name on a target object, with an optional constant argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<UnityAction> calls;
        private List<UnityAction> Calls { get { return calls ?? (calls = new List<UnityAction>()); } }

        // The stand-in's own way to wire a listener as the editor would; Instantiate copies and remaps it.
        public void AddPersistentListener(Object target, string methodName, string argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        // Persistent listeners first, each whose target still exists (like Unity, whatever its enabled state).
        public void Invoke()
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target == null)
                    continue;
                var method = call.target.GetType().GetMethods().First(m => m.Name == call.methodName && m.GetParameters().Length == (call.argument == null ? 0 : 1));
                method.Invoke(call.target, call.argument == null ? null
                    : new[] { Convert.ChangeType(call.argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
            }
            foreach (var call in Calls.ToArray())
                call();
        }
    }
}
