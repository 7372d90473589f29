/*
 * Sets the number of beaten Coffee Rush levels to the argument amount, but only when the
 * coffeeRush feature flag is on and the player's progress has Coffee Rush. Otherwise it changes
 * nothing. It returns true in both cases.
 */
namespace fenlevio.application
{
    public class SetBeatenLevelsOfCoffeeRushCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected IDateTimeService _dateTimeService;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.SetBeatenLevelsOfCoffeeRush; }
        }

        protected override bool ExecuteInternal()
        {
            ICoffeeRushProgress coffeeRush = _userDataModel.GetProgress().GetCoffeeRushProgress();
            // Both conditions must hold; a player without Coffee Rush progress is skipped even
            // with the flag on.
            if(_featureFlags.coffeeRush && CoffeeRushQueries.HasCoffeeRush(coffeeRush))
            {
                int amount = _argument.amount;
                _userDataModel.ModifyProgress (new SbsSetBeatenLevelsOfCoffeeRushTransaction (amount));
            }

            return true;
        }
    }
}
