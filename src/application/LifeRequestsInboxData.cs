/*
 * Keeps the received life requests in insertion order and exposes them read-only through the
 * interface.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
    public class LifeRequestsInboxData : ILifeRequestsInboxDataReadonly
    {
        private readonly List<LifeRequest> _lifeRequestList = new List<LifeRequest>();

        public LifeRequestsInboxData()
        {
        }

        /// <summary>
        /// Returns the list itself as an enumerable, so readers see later additions and removals.
        /// </summary>
        public IEnumerable<LifeRequest> LifeRequestList { get { return _lifeRequestList; } }

        public bool HasRequests()
        {
            return _lifeRequestList.Count > 0;
        }

        public void AddLifeRequest(LifeRequest request)
        {
            _lifeRequestList.Add(request);
        }

        public void RemoveLifeRequest(LifeRequest request)
        {
            // A request that is not in the list is ignored.
            _lifeRequestList.Remove(request);
        }

        /// <summary>
        /// Matches on type and sender only; for example, two AskForLife requests from the same
        /// sender with different app request ids count as the same.
        /// </summary>
        public bool ContainsSameRequest(LifeRequest request)
        {
            return _lifeRequestList.Exists(r => r.type == request.type && r.senderFacebookUserId == request.senderFacebookUserId);
        }
    }
}
