/*
 * At launch, decides whether a new player goes straight into the first level or into the city. The
 * direct jump happens only when exactly one city is unlocked, the current city is 1, progress for
 * city 1 exists and the first level node has no progress yet. On that path it shows the GDPR
 * popup, selects the current city content and builds start parameters for the first tier of that
 * node. Otherwise it hands over to LoadCityCommand without gameplay results. Both paths pass the
 * launch flag, so the loaders skip their own loading screen.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.city;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LoadCityOrGameplayOnLaunchCommand : AsyncCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected UserDataModel _userDataModel;
        
        [Inject]
        protected ConfigService _configService;
        
        [Inject]
        protected ContentService _contentService;

        [Inject]
        protected ITrackingService _trackingService;

        protected override IEnumerator Run()
        {
            {
                // All four parts are 1, so city, branch, level and tier each equal 1 whatever the
                // constructor order.
                TierPath firstLevelTierPath = new TierPath(1, 1, 1, 1);
                int citiesUnlocked = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
                int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
                ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(firstLevelTierPath.City);
                // A null city progress blocks the jump, so a player with no progress record for
                // city 1 goes to the city instead.
                bool shouldJumpToFirstLevel = citiesUnlocked == 1
                                              && currentCity == 1
                                              && cityProgress != null
                                              && cityProgress.GetLevelProgress(new NodePath(firstLevelTierPath.City, firstLevelTierPath.Branch, firstLevelTierPath.Level)) == null;

                // Called before the branch, so bootstrap completion is reported once whichever
                // scene follows.
                _trackingService.OnBootstrapFinished();

                if (shouldJumpToFirstLevel)
                {
                    yield return _commandFactory.Get<TryShowGDPRPopupAsyncCommand>().ExecuteAsync();
                    // Selects the city content first; the config read next comes from the content
                    // service's current city.
                    _commandFactory.Get<SelectCurrentCityContentCommand>().Execute();
                    CityConfig cityConfig = _contentService.GetCurrentCityConfig();
                    LevelNodeConfig levelNodeConfig = cityConfig.GetLevelNodeConfig(firstLevelTierPath.nodePath);
                    // Uses the first tier and, below, the first oneTimeRewards entry, matching the
                    // first level's first tier.
                    LevelTierConfig tierConfig = levelNodeConfig.tiers[0];
                    GameplayStartParameters levelStartParameters = new GameplayStartParameters
                    {
                        levelName = tierConfig.levelDefinitionName,
                        levelNumberText = LevelNodeNameHelper.GetNumber(firstLevelTierPath.nodePath, cityConfig),
                        tierPath = firstLevelTierPath,
                        potentialOneTimeRewards = new LevelTierRewards{
                            coins = _configService.GetConfig<BalancingGeneralConfig>().oneTimeRewards[0].coins
                        },
                        backgroundId = levelNodeConfig.backgroundId
                    };
                    // true marks an application launch, so LoadGameplayCommand does not show its
                    // loading screen.
                    yield return _commandFactory.Get<LoadGameplayCommand>().ExecuteAsync(levelStartParameters, true);
                }
                else
                {
                    // null because no gameplay results exist at launch; true skips both the
                    // loading screen and the early user data sync in LoadCityCommand.
                    yield return _commandFactory.Get<LoadCityCommand>().ExecuteAsync(null, true);
                }
            }
        }
    }
}
