/*
 * Fills the city tutorials model with two lists: node tutorials, each binding a map node and a
 * trigger to a tutorial id and command type, and on-demand tutorials, each binding a node path to
 * a tutorial id and command type. Execute is the only public entry, and it assigns both lists on
 * the model. Node tutorial paths are fixed in code. Most on-demand paths take their level number
 * from configs read through the config service, so those configs must be available when Execute
 * runs. Two methods compiled only with a CI symbol check that each listed command type derives
 * from the expected tutorial base.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class BuildCityTutorialsModelCommand : BaseCommand {
        [Inject] protected CityTutorialsModel _cityTutorialsModel;
        [Inject] protected ConfigService _configService;

        /// <summary>
        /// Assigns newly built lists rather than appending to them, so calling it again replaces
        /// whatever the model held before.
        /// </summary>
        public void Execute() {
            _cityTutorialsModel.nodeTutorials = GetCityNodeTutorials();
            _cityTutorialsModel.onDemandTutorials = GetCityOnDemandTutorials();
        }

        /// <summary>
        /// Each entry pairs a node path with a trigger, so one node may appear more than once. Node
        /// 1-1-9 has both a BuildingUnlocked entry and a BuildingHasEnoughBuilders entry, and node
        /// 1-1-11 has both a LevelUnlocked entry and a BuildingUnlocked entry, each with its own
        /// tutorial id and command.
        /// </summary>
        private List<CityNodeTutorial> GetCityNodeTutorials() {
            var tutorials = new List<CityNodeTutorial> {
                new CityNodeTutorial(
                    new NodePath(1, 1, 1),
                    CityNodeTutorial.Trigger.LevelUnlocked,
                    Tutorials.LAUNCH_LEVEL_FROM_MAP,
                    typeof(MapIntroTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 7),
                    CityNodeTutorial.Trigger.LevelUnlocked,
                    Tutorials.RESOURCE_COLLECTION,
                    typeof(ResourceCollectionTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 9),
                    CityNodeTutorial.Trigger.BuildingUnlocked,
                    Tutorials.CONSTRUCTION_SITES_AND_TIERS,
                    typeof(ConstructionSitesAndMultipleTiersTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 9),
                    CityNodeTutorial.Trigger.BuildingHasEnoughBuilders,
                    Tutorials.BUILD_RESTAURANT,
                    typeof(BuildRestaurantTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 10),
                    CityNodeTutorial.Trigger.BuildingUnlocked,
                    Tutorials.MONUMENTS,
                    typeof(MonumentsTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 11),
                    CityNodeTutorial.Trigger.LevelUnlocked,
                    Tutorials.POCKETS_INTRO,
                    typeof(CompanionIntroductionTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 11),
                    CityNodeTutorial.Trigger.BuildingUnlocked,
                    Tutorials.FACTORIES,
                    typeof(FactoriesTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 19),
                    CityNodeTutorial.Trigger.BuildingUnlocked,
                    Tutorials.TRADERS,
                    typeof(TradersTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 20),
                    CityNodeTutorial.Trigger.BuildingUnlocked,
                    Tutorials.FORCE_TAP_SECOND_MONUMENT,
                    typeof(ForceTapSecondMonumentTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 24),
                    CityNodeTutorial.Trigger.LevelUnlocked,
                    Tutorials.DAILY_CHALLENGE_INTRO,
                    typeof(DailyChallengeIntroTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(1, 1, 81),
                    CityNodeTutorial.Trigger.LevelUnlocked,
                    Tutorials.WORLDHUB_AFTER_MONUMENT,
                    typeof(WorldHubAfterMonumentTutorialCommand)
                ),
                new CityNodeTutorial(
                    new NodePath(2, 1, 1),
                    CityNodeTutorial.Trigger.LevelUnlocked,
                    Tutorials.NEW_CITY_NO_RESOURCES,
                    typeof(NewCityNoResourceTutorialCommand)
                )
                , new CityNodeTutorial(
                    new NodePath(20, 1, 1),
                    CityNodeTutorial.Trigger.LevelUnlocked,
                    Tutorials.CITY_TWENTY_END_OF_STORY,
                    typeof(CityTwentyEndOfStoryTutorialCommand)
                )
            };
            return tutorials;
        }

        /// <summary>
        /// Reads four configs so that unlock levels follow configuration: for example, an ad wheel
        /// unlockLevel of 15 yields NodePath(1, 1, 15). The monument entry takes a
        /// default-constructed NodePath instead of a level number. Both central play button entries
        /// share centralPlayButtonAfterLevel.
        /// </summary>
        private List<CityOnDemandTutorial> GetCityOnDemandTutorials() {
            var adWheelConfig = _configService.GetConfig<AdWheelConfig>();
            var coinWheelConfig = _configService.GetConfig<CoinWheelConfig>();
            var missionsConfig = _configService.GetConfig<MissionsConfig>();
            var generalConfig = _configService.GetConfig<GeneralConfig>();
            var tutorials = new List<CityOnDemandTutorial> {
                new CityOnDemandTutorial(
                    new NodePath(),
                    Tutorials.MONUMENT_NOT_ENOUGH_RESOURCES,
                    typeof(MonumentNotEnoughResourcesTutorialCommand)
                ),
                new CityOnDemandTutorial(
                    new NodePath(1, 1, adWheelConfig.unlockLevel),
                    Tutorials.AD_WHEEL_POPUP,
                    typeof(AdWheelIntroTutorialCommand)
                ),
                new CityOnDemandTutorial(
                    new NodePath(1, 1, coinWheelConfig.unlockLevel),
                    Tutorials.COIN_WHEEL_POPUP,
                    typeof(CoinWheelIntroTutorialCommand)
                ),
                new CityOnDemandTutorial(
                    new NodePath(1, 1, missionsConfig.recommendedMissions.unlockLevel),
                    Tutorials.RECOMMENDED_MISSIONS,
                    typeof(RecommendedMissionsTutorialCommand)
                ),
                new CityOnDemandTutorial(
                    new NodePath(1, 1, generalConfig.centralPlayButtonAfterLevel),
                    Tutorials.CENTRAL_PLAY_BUTTON,
                    typeof(CentralPlayButtonTutorialCommand)
                ),
                new CityOnDemandTutorial(
                    new NodePath(1, 1, generalConfig.centralPlayButtonAfterLevel),
                    Tutorials.CENTRAL_PLAY_BUTTON_BUILD_MONUMENT,
                    typeof(CentralPlayButtonBuildMonumentTutorialCommand)
                )
            };
            return tutorials;
        }

        /// <summary>
        /// The Conditional attribute removes every call to this method from builds without the
        /// SPIRIT_BUBBLES_CI symbol. With the symbol defined, the first node tutorial whose command
        /// type is not assignable to BaseTutorialCommand throws a UnityException naming that type.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        void CI_SanityCheckBaseCityCommandTypesInheritance(List<CityNodeTutorial> tutorials) {
            foreach (var tuto in tutorials) {
                bool inheritsRaceCommandTutorialCommand = typeof(BaseTutorialCommand).IsAssignableFrom(tuto.commandType);
                if (!inheritsRaceCommandTutorialCommand) {
                    string msg = string.Format("City tutorial commands must inherit from {0}, this doesn't: {1}",
                        "BaseTutorialCommand",
                        tuto.commandType);
                    throw new UnityException(msg);
                }
            }
        }

        /// <summary>
        /// This is the same CI-only check for on-demand entries. It needs the raw-generic walk
        /// below because each on-demand base is a closed generic such as
        /// BaseOnDemandTutorialCommand&lt;CityStartupOnDemandTutorialData&gt;, and IsAssignableFrom
        /// on the open generic type does not match closed generics.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        void CI_SanityCheckOnDemandCommandTypesInheritance(List<CityOnDemandTutorial> tutorials) {
            foreach (var tuto in tutorials) {
                bool inheritsRaceCommandTutorialCommand = IsSubclassOfRawGeneric(typeof(BaseOnDemandTutorialCommand<>), tuto.commandType);
                if (!inheritsRaceCommandTutorialCommand) {
                    string msg = string.Format("City ondemand tutorial commands must inherit from {0}, this doesn't: {1}",
                        "BaseOnDemandTutorialCommand",
                        tuto.commandType);
                    throw new UnityException(msg);
                }
            }
        }

        /// <summary>
        /// Walks from toCheck up its base-type chain, comparing each type, or its generic type
        /// definition when it is generic, with the open generic. Example:
        /// CoinWheelIntroTutorialCommand is not generic and does not match. Its base,
        /// BaseOnDemandTutorialCommand&lt;CityStartupOnDemandTutorialData&gt;, reduces to
        /// BaseOnDemandTutorialCommand&lt;&gt; and matches, so the result is true.
        /// </summary>
        bool IsSubclassOfRawGeneric(System.Type generic, System.Type toCheck) {
            // The loop stops at object or at a null base type, which an interface or a null
            // argument gives. The method then returns false.
            while (toCheck != null && toCheck != typeof(System.Object)) {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == cur) {
                    return true;
                }
                toCheck = toCheck.BaseType;
            }
            return false;
        }
    }
}
