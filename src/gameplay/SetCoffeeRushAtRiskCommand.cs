/*
 * Marks the current coffee rush as at risk when a gameplay level starts. This happens only if the
 * feature flag is on, a rush exists, the level is not mastered, and it does not come from a
 * separate timed event map. Progress is read before the flag check, but nothing is written unless
 * the flag is on.
 */
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.gameplay {
  public class SetCoffeeRushAtRiskCommand : BaseCommand {
    [Inject] protected FeatureFlags _featureFlags;
    [Inject] protected UserDataModel _userDataModel;
    
    public void Execute(GameplayStartParameters gameplayStartParameters) {
      var userProgress = _userDataModel.GetProgress();
      var coffeeRushProgress = userProgress.GetCoffeeRushProgress();
      var hasCoffeeRush = CoffeeRushQueries.HasCoffeeRush(coffeeRushProgress);
      var levelIsNotMastered = !gameplayStartParameters.isMasteredLevel;
      var isNormalLevel = !gameplayStartParameters.IsLevelFromSeperateTimedEventMap();

      if (_featureFlags.coffeeRush) {
        if (hasCoffeeRush && isNormalLevel && levelIsNotMastered) {
          _userDataModel.ModifyProgress(new SetCoffeeRushAtRiskTransaction());
        }
      }
    }
  }
}
