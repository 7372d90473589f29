/*
 * Default ILogger for the raw-content code, passing each message and its context object straight
 * to the Unity Debug method of the same level; the context lets the console highlight that object
 * when the entry is selected.
 */
namespace Alsanor.RawContent
{
    using System;
    using UnityEngine;
    using Object = UnityEngine.Object;

    public class UnityLogger : ILogger
    {
        public void Log(object message, Object context)
        {
            Debug.Log(message, context);
        }

        public void LogWarning(object message, Object context)
        {
            Debug.LogWarning(message, context);
        }

        public void LogError(object message, Object context)
        {
            Debug.LogError(message, context);
        }

        public void LogException(Exception exception, Object context)
        {
            Debug.LogException(exception, context);
        }
    }
}
