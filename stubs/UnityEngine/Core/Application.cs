// Stand-in for UnityEngine.Application, Debug, Screen and SystemInfo (Unity engine): a desktop Linux player with
// persistentDataPath from PERSISTENT_DATA_PATH; OpenURL/Quit recorded; log to stdout and logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Arabic = 1, Dutch = 9, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37
    }

    /// <summary>
    /// Assert (1) is left out here; the values given match Unity's.
    /// </summary>
    public enum LogType { Error, Warning = 2, Log, Exception }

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
        public static string identifier => "com.example.game";
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static void OpenURL(string url)
        {
            lastOpenedUrl = url;
            Debug.Log("OpenURL: " + url);
        }

        // Sends OnApplicationQuit to the live scripts; the host ends the run when it sees quitRequested.
        public static void Quit()
        {
            if (quitRequested)
                return;
            quitRequested = true;
            Debug.Log("Application.Quit");
            Simulation.QuitMessage();
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
                logMessageReceived(condition, stackTrace, type);
        }

        internal static void Clear()
        {
            logMessageReceived = null;
            quitRequested = false;
            lastOpenedUrl = null;
        }
    }

    public static class Debug
    {
        static void Write(LogType type, string message, string stackTrace = "")
        {
            Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
            Application.Raise(message, stackTrace, type);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message, Object context = null)
        {
            Write(LogType.Log, Text(message));
        }

        public static void LogWarning(object message, Object context = null)
        {
            Write(LogType.Warning, Text(message));
        }

        public static void LogError(object message, Object context = null)
        {
            Write(LogType.Error, Text(message));
        }

        /// <summary>
        /// Internal in this stub, so game code cannot call it, unlike Unity, where LogException is
        /// public.
        /// </summary>
        internal static void LogException(Exception e, Object context = null)
        {
            Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a portrait 1080 by 1920 here, while Unity reports the real window or display
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo { public static bool supportsGyroscope => false; }
}
