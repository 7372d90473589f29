using System;

namespace fenlevio.application
{
    /// <summary>
    /// Blocking depends on the request type, the user and the current time.
    /// </summary>
    public interface ILifeRequestsInventoryReadonly
    {
        /// <summary>
        /// Check if one of the recipients was requested by your friends, and should be blocked from sending more requests.
        /// </summary>
        bool IsUserBlocked(LifeRequestType lifeRequestType, string userId, DateTime now);
    }
}
