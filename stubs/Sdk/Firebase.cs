// Stand-in for the Firebase SDK (Firebase, Firebase.Analytics): the dependency check is always Available and events are logged.
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        public static DependencyTask CheckAndFixDependenciesAsync()
        {
            return DependencyTask.Done();
        }
    }

    // A task already completed with Available. Its ContinueWith runs the continuation at once on the
    // calling thread, so runs are deterministic (a plain Task would run it on a worker thread, some time later).
    public sealed class DependencyTask : Task<DependencyStatus>
    {
        DependencyTask() : base(() => DependencyStatus.Available) { }

        internal static DependencyTask Done()
        {
            var t = new DependencyTask();
            t.RunSynchronously();
            return t;
        }

        public new Task ContinueWith(Action<Task<DependencyStatus>> continuationAction)
        {
            try
            {
                continuationAction(this);
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
            return Task.CompletedTask;
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;
        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public override string ToString()
        {
            return name + "=" + System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log(("Firebase event: " + name + " " + string.Join(", ", parameters.Select(p => p.ToString()))).TrimEnd());
        }
    }
}
