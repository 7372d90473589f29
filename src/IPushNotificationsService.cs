/*
 * Declares an injectable push notification service with Init and a call that adds user properties
 * as a string-to-object dictionary.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio
{
    public interface IPushNotificationsService : IInjectable
    {
        void Init();
        void AddUserProperties(Dictionary<string, object> properties);
    }
}
