/*
 * Keeps a separate block list for each life request type, sending a life and asking for one, and
 * answers whether a user is blocked at a given time. Both public operations pick the list through
 * GetBlockedUsersForRequestType and then search it by user id.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    [Serializable]
    public class LifeRequestsInventory : ILifeRequestsInventoryReadonly
    {
        public List<LifeRequestReceiverBlock> sendLifeBlockedUsers = new List<LifeRequestReceiverBlock>();
        public List<LifeRequestReceiverBlock> askForLifeBlockedUsers = new List<LifeRequestReceiverBlock>();

        public LifeRequestsInventory()
        {
        }

        public void AddBlockedUser(LifeRequestType lifeRequestType, string userId, DateTime blockedUntil)
        {
            var blockedUserList = GetBlockedUsersForRequestType(lifeRequestType);

            // Upserts: an existing entry keeps its place and takes the new end time, even an
            // earlier one. Users added only through this method therefore appear at most once per
            // list.
            var userBlock = blockedUserList.Find(block => block.userId == userId);
            if (userBlock == null)
            {
                userBlock = new LifeRequestReceiverBlock(userId, blockedUntil);
                blockedUserList.Add(userBlock);
            }
            else
            {
                userBlock.blockedUntil = blockedUntil;
            }
        }

        public bool IsUserBlocked(LifeRequestType lifeRequestType, string userId, DateTime now)
        {
            var blockedUserList = GetBlockedUsersForRequestType(lifeRequestType);
            // Expired entries stay in the list. A block counts only while blockedUntil is strictly
            // after now, so an entry ending exactly at now no longer blocks.
            bool userIsOnBlockList = blockedUserList.Exists(block => block.userId == userId && block.blockedUntil > now);
            return userIsOnBlockList;
        }

        private List<LifeRequestReceiverBlock> GetBlockedUsersForRequestType(LifeRequestType lifeRequestType)
        {
            switch (lifeRequestType)
            {
                case LifeRequestType.SendLife:
                    return sendLifeBlockedUsers;
                case LifeRequestType.AskForLife:
                    return askForLifeBlockedUsers;
                // Any other type logs an error and returns null instead of a list.
                default:
                    SBDebug.LogError("Invalid life request type provided", lifeRequestType.ToString());
                    return null;
            }
        }
    }
}
