/*
 * Advances daily reward progress by applying a transaction, built with the date-time service, to
 * the inventory through the user data model.
 */
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.dailyReward
{
    public class AdvanceDailyRewardProgressCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        public void Execute()
        {
            AdvanceDailyRewardProgressTransaction transaction =
                new AdvanceDailyRewardProgressTransaction(_dateTimeService);
            _userDataModel.ModifyInventory(transaction);
        }
    }
}
