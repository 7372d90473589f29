/*
 * Consumes a command that adds minutes to the active coffee rush: after the base class parses the
 * int amount, a progress transaction built with the date-time service applies it.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class AddMinutesToActiveCoffeeRushCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddMinutesToCoffeeRush; }
        }

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected IDateTimeService _dateTimeService;

        protected override bool ExecuteInternal()
        {
            // When the coffee rush flag is off, the method still returns true, so the command is
            // recorded as successful without any change to progress.
            if (_featureFlags.coffeeRush)
            {
                int minutesToAdd = _argument.amount;

                _userDataModel.ModifyProgress(
                    new SbsAddMinutesToActiveCoffeeRushTransaction(_dateTimeService, minutesToAdd));
            }

            return true;
        }
    }
}
