/*
 * Adds a span to the unlimited-lives end time, using monotonic time to decide whether the period
 * is still running.
 */
using System;

namespace fenlevio.application
{
    public class AddUnlimitedLivesEndTimeTransaction : BaseInventoryTransaction
    {
        private readonly IDateTimeService _dateTimeService;
        private readonly TimeSpan _timeAdded;

        public AddUnlimitedLivesEndTimeTransaction(IDateTimeService dateTimeService, TimeSpan timeAdded)
        {
            _dateTimeService = dateTimeService;
            _timeAdded = timeAdded;
        }
        public override void Execute(UserInventory inventory)
        {
            DateTime currentUnlimitedLivesTimeFromInventory = inventory.livesModel.unlimitedLivesEndTime;
            DateTime now = _dateTimeService.Now(DateTimeType.Monotonic);

            // Stacks onto a running period. An ended one, or one ending exactly now, restarts from
            // now, so passed time is not counted: adding 1 h to an end 20 min ago gives now+1 h.
            if (currentUnlimitedLivesTimeFromInventory > now)
            {
                inventory.livesModel.unlimitedLivesEndTime = currentUnlimitedLivesTimeFromInventory.Add(_timeAdded);
            }
            else
            {
                inventory.livesModel.unlimitedLivesEndTime = now.Add(_timeAdded);
            }
        }
    }
}
