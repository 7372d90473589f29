/*
 * Static front for raw-content logging that forwards to a replaceable ILogger, a Unity console
 * logger by default.
 */
namespace Alsanor.RawContent
{
    using System;
    using System.Diagnostics;
    using UnityEngine;
    using Object = UnityEngine.Object;

    public static class RCLogger
    {
        private static ILogger _logger = new UnityLogger();

        /// <summary>
        /// Passing null silences every method here, since each one checks for a null logger before
        /// forwarding.
        /// </summary>
        public static void SetLogger(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Calls to Log are removed at compile time unless ENABLE_RAW_CONTENT_MESSAGE_LOGGING is
        /// defined where they are made; warnings, errors and exceptions are always forwarded.
        /// </summary>
        [Conditional("ENABLE_RAW_CONTENT_MESSAGE_LOGGING")]
        public static void Log(object message, Object context = null)
        {
            if (_logger != null)
            {
                _logger.Log(message, context);
            }
        }

        public static void LogWarning(object message, Object context = null)
        {
            if (_logger != null)
            {
                _logger.LogWarning(message, context);
            }
        }

        public static void LogError(object message, Object context = null)
        {
            if (_logger != null)
            {
                _logger.LogError(message, context);
            }
        }

        public static void LogException(Exception exception, Object context = null)
        {
            if (_logger != null)
            {
                _logger.LogException(exception, context);
            }
        }
    }
}
