using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body in a fresh load of the game, the stand-in and the host, so that no static state
/// (events, singletons, caches) carries over from one test to the next, and with its own
/// PERSISTENT_DATA_PATH.
/// </summary>
public static class Isolated
{
    static readonly string[] Fresh = { "Game", "Stubs", "Host", "Tests" };

    class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return Array.IndexOf(Fresh, name.Name) >= 0 && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>
    /// The body must capture nothing: it is looked up again, by its metadata token, in the fresh load.
    /// </summary>
    public static void Run(Action body, string dataPath = null)
    {
        if (dataPath == null)
            dataPath = Game.NewDataPath();
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        var context = new Context();
        try
        {
            var tests = context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location);
            var method = (MethodInfo)tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
            object target = null;
            if (!method.IsStatic)
            {
                var closureSingleton = method.DeclaringType.GetField("<>9", BindingFlags.Static | BindingFlags.Public);
                target = closureSingleton != null ? closureSingleton.GetValue(null) : Activator.CreateInstance(method.DeclaringType);
            }
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }
}
