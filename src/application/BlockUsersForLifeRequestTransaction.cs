/*
 * Blocks a set of users from one kind of life request until a single UTC time, computed as now
 * plus the block span.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    public class BlockUsersForLifeRequestTransaction : BaseInventoryTransaction
    {
        private readonly IDateTimeService _dateTimeService;
        private readonly LifeRequestType _lifeRequestType;
        private readonly IEnumerable<string> _userIds;
        private readonly TimeSpan _blockTime;

        public BlockUsersForLifeRequestTransaction(IDateTimeService dateTimeService,
            LifeRequestType lifeRequestType, IEnumerable<string> userIds, TimeSpan userBlockTime
        )
        {
            _dateTimeService = dateTimeService;
            _lifeRequestType = lifeRequestType;
            _userIds = userIds;
            _blockTime = userBlockTime;
        }

        public override void Execute(UserInventory inventory)
        {
            // Computed once, so every user in this call gets the same end time. A user who is
            // already blocked gets this time even if the old one was later.
            DateTime blockUntil = _dateTimeService.Now(DateTimeType.Utc) + _blockTime;
            // The id sequence is enumerated here at Execute, not at construction.
            foreach (string userId in _userIds)
            {
                inventory.lifeRequestsInventory.AddBlockedUser(_lifeRequestType, userId, blockUntil);
            }
        }
    }
}
