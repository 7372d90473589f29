/*
 * Stores the player's Facebook user data and the friends' user and progress lists, replaced by
 * Overwrite and emptied by CleanUp.
 */
using System.Collections.Generic;
using Alsanor.Utils;

namespace fenlevio.application
{
    public class FacebookModel : IInjectable
    {
        public FacebookUserData playerData;
        public List<FacebookUserData> friendDataList = new List<FacebookUserData>();
        public List<FacebookUserProgressData> friendProgressDataList = new List<FacebookUserProgressData>();

        /// <summary>
        /// playerData is always replaced, even with null, while each list is replaced only when the
        /// new one is non-null, so a partial update keeps the earlier friend data.
        /// </summary>
        public void Overwrite(FacebookUserData newPlayerData, List<FacebookUserData> newFriendDataList, List<FacebookUserProgressData> newFriendProgressDataList)
        {
            playerData = newPlayerData;
            
            //DEV-7915 allow multiple merges
            if(newFriendDataList != null) {
                friendDataList = newFriendDataList;
            }
            if(newFriendProgressDataList != null) {
                friendProgressDataList = newFriendProgressDataList;
            }
        }

        /// <summary>
        /// The lists are cleared in place, so any other holder of these list references also sees
        /// them empty.
        /// </summary>
        public void CleanUp() {
            playerData = null;
            friendDataList.Clear();
            friendProgressDataList.Clear();
        }
    }
}
