/*
 * Holds up to five life-request rows under this transform, each made from a prefab, and sends
 * animation calls to the row whose request matches. Configure must supply the image cache before
 * AddRequest, which passes it to every new row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
    public class SendLifeUserListPanel : MonoBehaviour
    {
        private const int MAX_USERS_IN_LIST = 5;
        
        public SendLifeUserListItem userListItemPrefab;
        
        private IImageCacheService _imageCacheService;

        private readonly List<SendLifeUserListItem> _userItemList = new List<SendLifeUserListItem>(MAX_USERS_IN_LIST);

        public void Configure(IImageCacheService imageCacheService)
        {
            _imageCacheService = imageCacheService;
        }

        public void AddRequest(LifeRequest lifeRequest)
        {
            // Requests after the fifth are dropped without being queued, and later animation calls
            // for them find no row.
            if (_userItemList.Count >= MAX_USERS_IN_LIST)
            {
                return;
            }
            
            SendLifeUserListItem listItem = Instantiate(userListItemPrefab);
            // Passing false keeps the prefab's local layout rather than its world position.
            listItem.transform.SetParent(transform, false);
            
            listItem.Configure(lifeRequest, _imageCacheService);
            // The count before adding is the row's index, so the first row has no delay and the
            // fifth waits 0.4 s.
            listItem.PlayShowAnimation(_userItemList.Count);
            _userItemList.Add(listItem);
        }

        public void PlayPendingLifeAnimation(LifeRequest lifeRequest)
        {
            // Rows are matched with == on the request. If no row matches, nothing happens.
            SendLifeUserListItem userListItem = _userItemList.Find(i => i.LifeRequest == lifeRequest);
            if (userListItem != null)
            {
                userListItem.PlayPendingAnimation();
            }
        }

        public void PlayLifeRefillAnimation(LifeRequest lifeRequest)
        {
            SendLifeUserListItem userListItem = _userItemList.Find(i => i.LifeRequest == lifeRequest);
            if (userListItem != null)
            {
                userListItem.PlayLifeAnimation();
            }
        }
    }
}
