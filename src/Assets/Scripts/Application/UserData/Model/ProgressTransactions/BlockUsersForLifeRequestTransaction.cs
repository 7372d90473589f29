/*
 * Adds a 24-hour block on one life request type for each given user to the inventory's life
 * request store. All the blocks share one expiry, which is set when Execute runs.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;

namespace Assets.Scripts.Application.UserData.Model.ProgressTransactions
{
    public class BlockUsersForLifeRequestTransaction : BaseInventoryTransaction
    {
        private readonly LifeRequestType _lifeRequestType;
        private readonly IEnumerable<string> _userIds;

        public BlockUsersForLifeRequestTransaction(LifeRequestType lifeRequestType, IEnumerable<string> userIds)
        {
            _lifeRequestType = lifeRequestType;
            _userIds = userIds;
        }

        public override void Execute(UserInventory inventory)
        {
            TimeSpan tsBlock = TimeSpan.FromHours(24);
            // The expiry is worked out once, before the loop, so every user in the batch gets the
            // same UTC end time. For example, a run at 10:00 UTC blocks all of them until 10:00
            // UTC the next day.
            DateTime blockExpiryDate = DateTime.UtcNow + tsBlock;

            foreach (string user in _userIds)
            {
                inventory.lifeRequestsInventory.AddBlockedUser(_lifeRequestType, user, blockExpiryDate);
            }
        }
    }
        
}
