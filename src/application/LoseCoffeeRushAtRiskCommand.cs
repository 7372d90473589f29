/*
 * Ends the current coffee rush when it was left at risk. If the coffeeRush feature flag is on and
 * the stored coffee rush progress reports the rush as at risk, it applies a
 * LoseCoffeeRushTransaction to user progress. It then tracks an event_end_round action through the
 * tracking command.
 */
using fenlevio.foundation;

namespace fenlevio.application {
  public class LoseCoffeeRushAtRiskCommand : BaseCommand {
    [Inject] protected FeatureFlags _featureFlags;
    [Inject] protected UserDataModel _userDataModel;
    [Inject] protected IDateTimeService _dateTimeService;

    public void Execute() {
      var isCoffeeRushFeatureActive = _featureFlags.coffeeRush;
      if (isCoffeeRushFeatureActive) {
        var userProgress = _userDataModel.GetProgress();
        var coffeeRushProgress = userProgress.GetCoffeeRushProgress();
        var isCoffeeRushAtRisk = coffeeRushProgress.IsCoffeRushAtRisk ();
        if (isCoffeeRushAtRisk) {
          _userDataModel.ModifyProgress(new LoseCoffeeRushTransaction(_dateTimeService));
          _commandFactory.Get<TrackCoffeeRushActionCommand>().Execute(TrackCoffeeRushActionCommand.Action.EventEndRound);
        }
      }
    }
  }
}
