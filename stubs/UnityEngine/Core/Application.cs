// Stand-in for UnityEngine.Application, Debug, Screen and SystemInfo (Unity engine): a desktop Linux player with
// persistentDataPath from PERSISTENT_DATA_PATH; OpenURL/Quit recorded; log to stdout and logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23,
        Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Unknown = 42
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        // Stand-in fields: what the game asked of the platform.
        public static string lastOpenedUrl;
        public static bool quitRequested;

        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameStandIn");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static string identifier => "com.example.game";
        public static string version => "1.0";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            lastOpenedUrl = url;
            Debug.Log("OpenURL: " + url);
        }

        // Sends OnApplicationQuit to the live scripts; the host ends the run when it sees quitRequested.
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Debug.Log("Application.Quit");
            Simulation.QuitMessage();
        }

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
        internal static void Clear() { logMessageReceived = null; quitRequested = false; lastOpenedUrl = null; }
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;

        static void Write(LogType type, string message, string stackTrace = "")
        {
            Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
            Application.Raise(message, stackTrace, type);
        }
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message, Object context = null) => Write(LogType.Log, Text(message));
        public static void LogWarning(object message, Object context = null) => Write(LogType.Warning, Text(message));
        public static void LogError(object message, Object context = null) => Write(LogType.Error, Text(message));
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e, Object context = null) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, Text(message ?? "Assertion failed")); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo { public static bool supportsGyroscope => false; }
}
