// Stand-in for UnityEngine.Application and its enums (Unity engine): a headless Android-like player; paths under a folder UNITY_PERSISTENT_DATA_PATH can set.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French,
        German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
        Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional,
        Unknown, Hungarian = 18
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event LowMemoryCallback lowMemory;
        public static event Action quitting;

        /// <summary>Writes a log line to the console and raises the log events (Debug's handler calls it).</summary>
        internal static void Emit(string condition, string stackTrace, LogType type)
        {
            var line = type == LogType.Log ? condition : "[" + type + "] " + condition;
            if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace)) line += "\n" + stackTrace;
            if (type == LogType.Log) Console.Out.WriteLine(line); else Console.Error.WriteLine(line);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        /// <summary>
        /// Fixed at Android whatever the host; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static string version => "1.0.0";
        public static string unityVersion => "2019.4.0f1";
        public static string identifier => "com.example.game";
        public static string bundleIdentifier => identifier;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isQuitting { get; private set; }

        static string Made(string d) { Directory.CreateDirectory(d); return d; }
        /// <summary>UNITY_PERSISTENT_DATA_PATH, else a folder under the temp dir (tests point it at their own folder).</summary>
        public static string persistentDataPath
        {
            get
            {
                var d = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return Made(string.IsNullOrEmpty(d) ? Path.Combine(Path.GetTempPath(), "unity-standin", "persistent") : d);
            }
        }
        public static string temporaryCachePath => Made(Path.Combine(persistentDataPath, "Cache"));
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>
        /// Only logs the address; Unity opens it in the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Quit(0);
        /// <summary>
        /// Only notifies and logs; the process keeps running, where Unity's player would exit.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (isQuitting) return;
            isQuitting = true;
            PlayerLoop.Broadcast("OnApplicationQuit", null);
            quitting?.Invoke();
            Debug.Log("Application.Quit(" + exitCode + ")");
        }
        internal static void RaiseLowMemory() => lowMemory?.Invoke();
    }

}
