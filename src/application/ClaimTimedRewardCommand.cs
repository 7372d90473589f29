/*
 * Grants a timed reward by building a transaction from the reward type, the date-time service and
 * the added duration, and applying it to the user's inventory.
 */
using System;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application {
    public class ClaimTimedRewardCommand : BaseCommand {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IDateTimeService _dateTimeService;

        public void Execute(TimedRewardType reward, TimeSpan timeAdded) {
            var transaction = new AddTimedRewardTransaction(reward, _dateTimeService, timeAdded);
            _userDataModel.ModifyInventory(transaction);
        }
    }
}
