// Stand-in for the maker's local notifications plugin (Alsanor.Notifications): a plain no-op that keeps the scheduled
// list. It lives in src because NotificationLogger is typed with LogLevel from Helpshift_All_DevSig.cs.
using System;
using System.Collections.Generic;

namespace Alsanor.Notifications
{
    public class AndroidNotificationSettings
    {
        public string Title;
        public string TickerText;
    }

    public class IOSNotificationSettings
    {
        public int BadgeCount;
    }

    public class NotificationSettings
    {
        public int Id;
        public DateTime FireDate;
        public string Body;
        public AndroidNotificationSettings AndroidSettings = new AndroidNotificationSettings();
        public IOSNotificationSettings IOSSettings = new IOSNotificationSettings();
    }

    public static class NotificationLogger
    {
        public static LogLevel LogLevel = LogLevel.Warning;
        public static event Action<LogLevel, string> LogHandler;

        internal static void Write(LogLevel level, string message)
        {
            var handler = LogHandler;
            if (handler != null && level >= LogLevel)
            {
                handler(level, message);
            }
        }
    }

    /// <summary>
    /// No device notifications here: scheduling only records the settings; cancel and clear drop them.
    /// </summary>
    public static class NotificationService
    {
        private static readonly List<NotificationSettings> _scheduled = new List<NotificationSettings>();

        public static void Schedule(NotificationSettings settings)
        {
            _scheduled.Add(settings);
            NotificationLogger.Write(LogLevel.Debug, "Scheduled notification " + settings.Id + " at " + settings.FireDate);
        }

        public static void CancelAll()
        {
            _scheduled.Clear();
        }

        public static void ClearAll()
        {
        }
    }
}
