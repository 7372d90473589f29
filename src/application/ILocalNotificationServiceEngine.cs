/*
 * Declares a local-notification engine: a scheduling signal, scheduling body text after a TimeSpan
 * delay, and a permission request.
 */
using fenlevio.foundation;
using System;
using Alsanor.Signals;

namespace fenlevio.application
{
    public interface ILocalNotificationServiceEngine : IBaseEngine, IInjectable
    {
        Signal OnShouldScheduleLocalNotifications { get; }
        void ScheduleNotification( string body, TimeSpan delay );
        void RequestPermissions();
    }
}
