/*
 * Shows the coffee rush progress dialog when the feature flag is on, then sends a ShowMe answer on
 * to a recommended level. Beaten and last-seen counts, current tier, bonuses, end time and
 * per-tier requirements are copied into the dialog config first.
 * UpdateCoffeeRushLevelsSeenTransaction is applied afterwards, so the dialog still gets the
 * earlier last-seen count for its fill animation.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
  public class ShowCoffeeRushProgressDialogCommand : AsyncCommand {
    [Inject] protected UserDataModel _userDataModel;
    [Inject] protected ConfigService _configService;
    [Inject] protected FeatureFlags _featureFlags;
    [Inject] protected CityModel _cityModel;

    protected override IEnumerator Run() {
      var isCoffeeRushFeatureActive = _featureFlags.coffeeRush;
      if (isCoffeeRushFeatureActive) {
        var progress = _userDataModel.GetProgress();
        var coffeeRushProgress = progress.GetCoffeeRushProgress();
        var coffeeRushConfig = _configService.GetConfig<CoffeeRushConfig>();

        var beatenLevels = coffeeRushProgress.GetCoffeRushBeatenLevels();
        var levelsSeen = coffeeRushProgress.GetLastSeenBeatenLevels();
        var currentTier = CoffeeRushQueries.GetCurrentTier(coffeeRushProgress, coffeeRushConfig);
        var coffeeRushBonuses = coffeeRushConfig.GetCoffeeTierBonuses();
        var coffeeRushEndTime = coffeeRushProgress.GetTimeOfCoffeeRushEnd();
        var levelsRequiredForCoffeeTiers =  coffeeRushConfig.GetRoundsRequiredForCoffeeTier();

        var config = new CoffeeRushProgressDialogRoot.Config() {
          beatenLevels = beatenLevels,
          levelsSeen = levelsSeen,
          currentTier = currentTier,
          coffeeRushBonuses = coffeeRushBonuses,
          coffeeRushEndTime = coffeeRushEndTime,
          levelsRequiredForCoffeeTier = levelsRequiredForCoffeeTiers
        };

        _userDataModel.ModifyProgress(new UpdateCoffeeRushLevelsSeenTransaction());

        var coffeeRushDialogCommand = _commandFactory
          .Get<ShowModalDialogCommand<CoffeeRushProgressDialogRoot, CoffeeRushProgressDialogRoot.Result>>();
        yield return coffeeRushDialogCommand
          .ExecuteAsync(root => {
            root.Configure(config);
          });

        // ShowMe picks its target from the first unbuilt blocker. A monument leads to levels for
        // its missing build resources, a roadblock to levels for missing builders, and anything
        // else to mastering the city.
        if (coffeeRushDialogCommand.UserAction == CoffeeRushProgressDialogRoot.Result.ShowMe) {
          var nextBlocker = _cityModel.FindFirstUnbuiltBlocker();
          var cityConfig = _cityModel.GetCityConfig();
          var monumentNodeConfig = cityConfig.GetMonumentNodeConfig(nextBlocker);
          var roadblockNodeConfig = cityConfig.GetRoadblockNodeConfig(nextBlocker);
          // The monument config is checked first, so a blocker with both configs is handled as a
          // monument.
          if (monumentNodeConfig != null) {
            // Show missing resources dialog
            yield return _commandFactory.Get<OpenRecommendedLevelForMissingResourcesCommand>()
              .ExecuteAsync(monumentNodeConfig.GetBuildPrice().GetTypeList());
          } else if (roadblockNodeConfig != null) {
            // Show missing builders dialog
            yield return _commandFactory.Get<OpenRecommendedLevelForMissingBuildersOfConfigCommand>()
              .ExecuteAsync(_cityModel.GetBuilderDependentConfig(nextBlocker));
          } else {
            yield return _commandFactory.Get<OpenRecommendedLevelForMasteringTheCityCommand>().ExecuteAsync();
          }
        }
      }
    }
  }
}
