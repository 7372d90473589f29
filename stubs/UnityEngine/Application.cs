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
    public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }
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
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event LowMemoryCallback lowMemory;
        public static event Action quitting;
        public static event Action<bool> focusChanged;
        public static event Func<bool> wantsToQuit;

        /// <summary>Writes a log line to the console and raises the log events (Debug's handler calls it).</summary>
        internal static void Emit(string condition, string stackTrace, LogType type)
        {
            var line = type == LogType.Log ? condition : "[" + type + "] " + condition;
            if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace)) line += "\n" + stackTrace;
            if (type == LogType.Log) Console.Out.WriteLine(line); else Console.Error.WriteLine(line);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static bool isConsolePlatform => false;
        public static bool isFocused => true;
        public static bool isBatchMode => true;
        public static bool genuine => true;
        public static bool genuineCheckAvailable => false;
        public static string version => "1.0.0";
        public static string unityVersion => "2019.4.0f1";
        public static string identifier => "com.example.game";
        public static string bundleIdentifier => identifier;
        public static string productName => "Game";
        public static string companyName => "Example";
        public static string cloudProjectId => "";
        public static string buildGUID => "";
        public static string installerName => "";
        public static ApplicationInstallMode installMode => ApplicationInstallMode.DeveloperBuild;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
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
        public static string consoleLogPath => "";
        public static string absoluteURL => "";

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            if (isQuitting) return;
            if (wantsToQuit != null) foreach (Func<bool> f in wantsToQuit.GetInvocationList()) if (!f()) return;
            isQuitting = true;
            PlayerLoop.Broadcast("OnApplicationQuit", null);
            quitting?.Invoke();
            Debug.Log("Application.Quit(" + exitCode + ")");
        }
        internal static void RaiseLowMemory() => lowMemory?.Invoke();
        internal static void RaiseFocus(bool f) => focusChanged?.Invoke(f);
        public static bool CanStreamedLevelBeLoaded(string levelName) => SceneManagement.SceneManager.GetSceneByName(levelName).IsValid();
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback cb) { cb?.Invoke("", false, "not supported"); return false; }
        public static bool HasUserAuthorization(UserAuthorization mode) => false;
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { var op = new AsyncOperation(); op.Complete(); return op; }
        public static StackTraceLogType GetStackTraceLogType(LogType t) => StackTraceLogType.None;
        public static void SetStackTraceLogType(LogType t, StackTraceLogType s) { }
    }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum StackTraceLogType { None, ScriptOnly, Full }
}
