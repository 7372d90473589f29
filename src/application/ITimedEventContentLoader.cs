/*
 * Loader contract for timed event content, where each call returns an IAssetLoadOperation typed to
 * the asset it produces. The calls are grouped by event kind: a basic theme config and a level
 * background keyed by TimedEventConstants.Type and content id, followed by treasure hunt, offer,
 * survival and competition groups. Most groups pair a general description config with a theme
 * config looked up by theme id. The treasure hunt, offer and survival general configs take no
 * argument, but the competition general config takes a theme id.
 */
namespace fenlevio.application
{
    using gameplay;
    using Alsanor;
    using fenlevio.city;

    public interface ITimedEventContentLoader
    {
        IAssetLoadOperation<TimedEventBasicThemeDescriptionConfig> LoadTimedEventBasicThemeDescriptionConfig(TimedEventConstants.Type timedEventType, string timedEventContentId);
        /// <summary>
        /// Returns the same BackgroundSceneRoot type as the survival level background call.
        /// </summary>
        IAssetLoadOperation<BackgroundSceneRoot> LoadLevelBackgroundScene(TimedEventConstants.Type timedEventType, string timedEventContentId);

        IAssetLoadOperation<TimedEventTreasureHuntDescriptionConfig> LoadTreasureHuntGeneralDescriptionConfig();
        /// <summary>
        /// Keyed by content id, unlike the treasure hunt theme config, which takes a theme id.
        /// </summary>
        IAssetLoadOperation<TreasureHuntOverviewBackgroundRoot> LoadTreasureHuntOverviewBackgroundScene(string timedEventContentId);
        IAssetLoadOperation<TimedEventTreasureHuntThemeDescriptionConfig> LoadTreasureHuntThemeDescriptionConfig(string timedEventThemeId);

        IAssetLoadOperation<TimedEventOfferGeneralDescriptionConfig> LoadOfferGeneralDescriptionConfig();
        IAssetLoadOperation<TimedEventOfferThemeDescriptionConfig> LoadOfferThemeDescriptionConfig(string timedEventThemeId);

        IAssetLoadOperation<TimedEventSurvivalGeneralDescriptionConfig> LoadSurvivalGeneralDescriptionConfig();
        IAssetLoadOperation<TimedEventSurvivalThemeDescriptionConfig> LoadSurvivalThemeDescriptionConfig(string timedEventThemeId);
        /// <summary>
        /// Survival scenes take a SurvivalStage as well as a theme id, so Stage1 and Stage2 are
        /// requested separately.
        /// </summary>
        IAssetLoadOperation<TimedEventSurvivalOverviewBackgroundRoot> LoadSurvivalOverviewBackgroundScene(string timedEventThemeId, TimedEventConstants.SurvivalStage stage);
        IAssetLoadOperation<BackgroundSceneRoot> LoadSurvivalLevelBackgroundScene(string timedEventThemeId, TimedEventConstants.SurvivalStage stage);
        /// <summary>
        /// Takes no theme or stage argument.
        /// </summary>
        IAssetLoadOperation<TimedEventSurvivalTutorialAnimationRoot> LoadSurvivalTutorialAnimationScene();

        IAssetLoadOperation<TimedEventCompetitionThemeDescriptionConfig> LoadCompetitionThemeDescriptionConfig(string timedEventThemeId);
        IAssetLoadOperation<TimedEventCompetitionGeneralDescriptionConfig> LoadCompetitionGeneralDescriptionConfig(string timedEventThemeId);
    }
}
