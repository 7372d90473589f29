// Stand-in for UnityEngine.Debug, ILogger/Logger/ILogHandler/LogType and UnityEngine.Assertions (Unity engine): logs to the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(LogType logType, object message, Object context);
        void Log(LogType logType, string tag, object message);
        void Log(LogType logType, string tag, object message, Object context);
        void Log(object message);
        void Log(string tag, object message);
        void Log(string tag, object message, Object context);
        void LogWarning(string tag, object message);
        void LogWarning(string tag, object message, Object context);
        void LogError(string tag, object message);
        void LogError(string tag, object message, Object context);
        void LogFormat(LogType logType, string format, params object[] args);
        void LogException(Exception exception);
    }

    /// <summary>Writes each message to the console and raises Application.logMessageReceived.</summary>
    internal sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            var msg = args == null || args.Length == 0 ? format : string.Format(format, args);
            Application.Emit(msg, "", logType);
        }
        public void LogException(Exception exception, Object context) =>
            Application.Emit(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; logEnabled = true; filterLogType = LogType.Log; }
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; }
        public LogType filterLogType { get; set; }
        public bool IsLogTypeAllowed(LogType t) => logEnabled && (t == LogType.Exception || filterLogType == LogType.Exception || t <= filterLogType);
        static string S(object o) => o == null ? "Null" : o is IFormattable f ? f.ToString(null, System.Globalization.CultureInfo.InvariantCulture) : o.ToString();
        public void Log(LogType t, object message) { if (IsLogTypeAllowed(t)) logHandler.LogFormat(t, null, "{0}", S(message)); }
        public void Log(LogType t, object message, Object context) { if (IsLogTypeAllowed(t)) logHandler.LogFormat(t, context, "{0}", S(message)); }
        public void Log(LogType t, string tag, object message) { if (IsLogTypeAllowed(t)) logHandler.LogFormat(t, null, "{0}: {1}", tag, S(message)); }
        public void Log(LogType t, string tag, object message, Object context) { if (IsLogTypeAllowed(t)) logHandler.LogFormat(t, context, "{0}: {1}", tag, S(message)); }
        public void Log(object message) => Log(LogType.Log, message);
        public void Log(string tag, object message) => Log(LogType.Log, tag, message);
        public void Log(string tag, object message, Object context) => Log(LogType.Log, tag, message, context);
        public void LogWarning(string tag, object message) => Log(LogType.Warning, tag, message);
        public void LogWarning(string tag, object message, Object context) => Log(LogType.Warning, tag, message, context);
        public void LogError(string tag, object message) => Log(LogType.Error, tag, message);
        public void LogError(string tag, object message, Object context) => Log(LogType.Error, tag, message, context);
        public void LogFormat(LogType t, string format, params object[] args) { if (IsLogTypeAllowed(t)) logHandler.LogFormat(t, null, format, args); }
        public void LogFormat(LogType t, Object context, string format, params object[] args) { if (IsLogTypeAllowed(t)) logHandler.LogFormat(t, context, format, args); }
        public void LogException(Exception exception) { if (logEnabled) logHandler.LogException(exception, null); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
    }

    public static class Debug
    {
        static readonly ILogger defaultLogger = new Logger(new ConsoleLogHandler());
        public static ILogger unityLogger => defaultLogger;
        public static ILogger logger => defaultLogger;
        /// <summary>
        /// Always true in this stub, unlike Unity, where it is true only in the Editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => defaultLogger.Log(LogType.Log, message);
        public static void Log(object message, Object context) => defaultLogger.Log(LogType.Log, message, context);
        public static void LogFormat(string format, params object[] args) => defaultLogger.LogFormat(LogType.Log, format, args);
        /// <summary>
        /// The context argument is dropped here, in the other format overloads that take one, and
        /// in LogException. Unity passes it on to the logger.
        /// </summary>
        public static void LogFormat(Object context, string format, params object[] args) => defaultLogger.LogFormat(LogType.Log, format, args);
        public static void LogWarning(object message) => defaultLogger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => defaultLogger.Log(LogType.Warning, message, context);
        public static void LogWarningFormat(string format, params object[] args) => defaultLogger.LogFormat(LogType.Warning, format, args);
        public static void LogWarningFormat(Object context, string format, params object[] args) => defaultLogger.LogFormat(LogType.Warning, format, args);
        public static void LogError(object message) => defaultLogger.Log(LogType.Error, message);
        public static void LogError(object message, Object context) => defaultLogger.Log(LogType.Error, message, context);
        public static void LogErrorFormat(string format, params object[] args) => defaultLogger.LogFormat(LogType.Error, format, args);
        public static void LogErrorFormat(Object context, string format, params object[] args) => defaultLogger.LogFormat(LogType.Error, format, args);
        public static void LogException(Exception exception) => defaultLogger.LogException(exception);
        public static void LogException(Exception exception, Object context) => defaultLogger.LogException(exception);
        public static void LogAssertion(object message) => defaultLogger.Log(LogType.Assert, message);
        public static void Assert(bool condition) { if (!condition) defaultLogger.Log(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) defaultLogger.Log(LogType.Assert, message); }
        public static void Assert(bool condition, string message) { if (!condition) defaultLogger.Log(LogType.Assert, message); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) defaultLogger.Log(LogType.Assert, message, context); }
        public static void Assert(bool condition, Object context) { if (!condition) defaultLogger.Log(LogType.Assert, (object)"Assertion failed", context); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) defaultLogger.LogFormat(LogType.Assert, format, args); }
        /// <summary>
        /// DrawLine, DrawRay and Break do nothing in this stub, unlike Unity, where the lines are
        /// drawn in the Scene view and Break pauses the Editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        readonly string userMessage;
        public AssertionException(string message, string userMessage) : base(message) { this.userMessage = userMessage; }
        public override string Message => userMessage == null ? base.Message : base.Message + "\n" + userMessage;
    }

    public static class Assert
    {
        public static bool raiseExceptions = true;
        static void Fail(string what, string message)
        {
            if (raiseExceptions) throw new AssertionException(what, message);
            Debug.LogAssertion(what + (message == null ? "" : "\n" + message));
        }
        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True", message); }
        public static void IsNull(object value, string message = null) { if (!(value == null || value is Object o && o == null)) Fail("Value was not Null", message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || value is Object o && o == null) Fail("Value was Null", message); }
        public static void IsNull<T>(T value, string message = null) where T : class => IsNull((object)value, message);
        public static void IsNotNull<T>(T value, string message = null) where T : class => IsNotNull((object)value, message);
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!Equals(expected, actual)) Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (Equals(expected, actual)) Fail("Values are equal.\nExpected: " + expected + " != " + actual, message); }
        public static void AreApproximatelyEqual(float expected, float actual, float tolerance = 1E-05f, string message = null) { if (Math.Abs(expected - actual) > tolerance) Fail("Values are not close enough.", message); }
        public static void AreApproximatelyEqual(float expected, float actual, string message) => AreApproximatelyEqual(expected, actual, 1E-05f, message);
    }
}

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() : base("A Unity Runtime error occurred!") { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
