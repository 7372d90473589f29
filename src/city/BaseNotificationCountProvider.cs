/*
 * Caches a notification count and fires a signal only when recomputing it changes the value.
 * Update calls the subclass's UpdateNotificationCount, stores the result, and dispatches
 * NotificationCountChangedSignal if it differs from the previous value. GetNotificationCount
 * returns the cached value without recomputing it.
 */
using Alsanor.Signals;

namespace fenlevio.city
{
    public abstract class BaseNotificationCountProvider
    {
        private readonly Signal _notificationCountChangedSignal = new Signal();
        /// <summary>
        /// Starts at 0, so a first Update that also yields 0 dispatches nothing.
        /// </summary>
        private int _notificationCount;

        public Signal NotificationCountChangedSignal => _notificationCountChangedSignal;

        public int GetNotificationCount()
        {
            return _notificationCount;
        }

        public void Update()
        {
            var lastNotificationCount = _notificationCount;
            _notificationCount = UpdateNotificationCount();

            if (_notificationCount != lastNotificationCount)
            {
                _notificationCountChangedSignal.Dispatch();
            }
        }

        protected abstract int UpdateNotificationCount();
    }
}
