/*
 * Builds the GameplayStartParameters for playing one tier of a city level node. It combines the
 * node's level config, the chosen tier config, content overrides, the city model's rewards and
 * builder, and the city's companion. Feature-flagged level range overrides and an active
 * collecting competition are layered on top. The churn prevention command then receives the
 * assembled parameters by reference. CreateCityLevelNodeInfo supplies the monument or roadblock
 * details.
 */
using fenlevio.application;
using fenlevio.city;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CreateGameplayParametersCommand : BaseCommand
    {
        [Inject]
        protected CityModel _cityModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected ContentService _contentService;
        
        [Inject]
        protected ITimedEventsService _timedEventsService;

        [Inject]
        protected IDateTimeService _dateTimeService;
        
        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected FeatureFlags _featureFlags;

        public GameplayStartParameters Execute(TierPath tierPath, string showMeId = null, string missionId = null)
        {
            LevelNodeConfig config = _cityModel.GetCityConfig().GetLevelNodeConfig(tierPath.nodePath);
            string companionId = _contentService.GetCurrentCityContent().GetWorldCityConfig().companionId;

            // Tiers are 1-based: tier 1 reads tiers[0], and a tier of 0 or one above the tier
            // count fails on this index.
            LevelTierConfig tierConfig = config.tiers[tierPath.tier - 1];
            LevelTierOverrides overrides = _configService.GetConfig<ContentOverridesConfig>().GetLevelTierOverridesAtPath(tierPath);

            // Null when no competition is collecting; the null case is checked further down before
            // the event is attached.
            CompetitionTimedEvent activeCollectingCompetition = _commandFactory.Get<GetCurrentCollectingCompetitionTimedEventCommand>().Execute();

            var startParameters = new GameplayStartParameters();
            startParameters.levelName = tierConfig.levelDefinitionName;
            startParameters.isMirrored = tierConfig.isMirrored;
            startParameters.levelNumberText = LevelNodeNameHelper.GetNumber(tierPath.nodePath, _cityModel.GetCityConfig());
            startParameters.tierPath = tierPath;
            startParameters.potentialOneTimeRewards = _cityModel.GetPotentialOneTimeRewards(tierPath.nodePath);
            startParameters.resourceRewards = _cityModel.GetResourceRewards(tierPath);
            startParameters.builderReward = _cityModel.GetUncollectedBuilderAtTier(tierPath);
            startParameters.backgroundId = config.backgroundId;
            startParameters.overrides = overrides;
            startParameters.companionId = companionId;
            startParameters.showMeId = showMeId;
            startParameters.missionId = missionId;

            startParameters.isMasteredLevel = _cityModel.GetIfAllTiersAreBeaten(tierPath.nodePath);
            startParameters.cityLevelNodeInfo = CreateCityLevelNodeInfo(tierPath.nodePath);
            // Passed by reference so the helper can write the segmented level name hash into
            // startParameters; it runs after levelName has been set.
            SegmentedLevelHelper.AssignSegmentedLevelNameHash(ref startParameters);

            // Only when the flag is on are additive overrides summed from the level range
            // overrides that match this tier path; otherwise additiveOverrides keeps its default.
            if (_featureFlags.levelRangeOverrides)
            {
                startParameters.additiveOverrides = _commandFactory.Get<SumOfMatchingLevelRangeOverridesCommand>().Execute(tierPath);
            }

            // Both an active collecting competition and available general competition content are
            // required; when both hold, the event is attached and the score display is suppressed.
            if (activeCollectingCompetition != null && _timedEventsContentModel.IsGeneralCompetitionContentAvailable())
            {
                startParameters.timedEvent = activeCollectingCompetition;
                startParameters.suppressScoreDisplay = true;
            }

            // The command gets the finished parameters by reference, so any field assigned after
            // this call would not be seen by it.
            _commandFactory.Get<AddChurnPreventionToGameplayStartParameters>().Execute(ref startParameters); // Must be last

            return startParameters;
        }

        public CityLevelNodeInfo CreateCityLevelNodeInfo(NodePath nodePath)
        {
            var info = new CityLevelNodeInfo();
            var buildingType = _cityModel.GetBuildingType(nodePath);
            // Only the Monument and Roadblock building types get a loca key; every other type
            // leaves monumentOrRoadblockLocaKey at its default.
            info.isMonumentOrRoadblock = (buildingType == BuildingType.Monument || buildingType == BuildingType.Roadblock);
            if (info.isMonumentOrRoadblock)
            {
                info.monumentOrRoadblockLocaKey = _cityModel.GetNonFactoryBuildingLocaKey(nodePath);
            }

            return info;
        }
    }
}
