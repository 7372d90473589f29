/*
 * Reports whether unlimited lives are running by comparing the stored end time with the monotonic
 * clock.
 */
using System;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class IsUnlimitedLivesActiveCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        public IsUnlimitedLivesActiveCommand()
        {
        }

        public bool Execute ()
        {
            IUserInventoryReadonly inventory = _userDataModel.GetInventory();
            // With no inventory loaded yet, unlimited lives count as inactive.
            if (inventory == null)
            {
                return false;
            }

            ILivesModelReadonly livesModel = inventory.GetLivesModel();

            DateTime endTime = livesModel.GetUnlimitedLivesEndTime();

            // Strictly greater: at the exact end time the effect is already over.
            bool isActive = endTime > _dateTimeService.Now(DateTimeType.Monotonic);
            return isActive;
        }
    }
}
