/*
 * Declares an error-reporting service with initialisation, a session start notice, device and user
 * ids, and breadcrumbs. Warnings and errors are logged by type and message, or from an Exception.
 */
using System;
using Alsanor.Signals;

namespace fenlevio
{
    public interface IErrorService
    {
        void Init();
        void NotifySessionStart();
        void UpdateSbsInfo(string deviceId, string sbsUserId);
        void AddBreadcrumb(string breadcrumb);
        void LogWarning(string errorType, string message);
        void LogError(string errorType, string message);
        void LogError(Exception exception, string message);
        /// <summary>
        /// A signal that carries a string payload.
        /// </summary>
        Signal<string> ErrorSignal { get; }
    }
}
