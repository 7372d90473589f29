using System.Collections.Generic;

namespace fenlevio.application
{
    /// <summary>
    /// Read-only view of the life request inbox.
    /// </summary>
    public interface ILifeRequestsInboxDataReadonly
    {
        /// <summary>
        /// Retrieves a sorted list of life requests list
        /// </summary>
        IEnumerable<LifeRequest> LifeRequestList { get; }

        bool HasRequests();
    }
}
