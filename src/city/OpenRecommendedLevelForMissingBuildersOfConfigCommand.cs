/*
 * Opens a level from FindRecommendedLevelsForMissingBuildersOfConfigCommand for the given builders
 * config, with builder highlights.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenRecommendedLevelForMissingBuildersOfConfigCommand : BaseOpenRecommendedLevelCommand
    {
        [Inject] protected FeatureFlags _featureFlags;

        private IBuildersDependentConfig _missingBuildersConfig;

        /// <summary>
        /// The tracking data is optional here; null skips show-me tracking in the base flow.
        /// </summary>
        public Coroutine ExecuteAsync(IBuildersDependentConfig missingBuildersConfig, ShowMeButtonFlowTrackingData showMeButtonFlowTrackingData = null)
        {
            _missingBuildersConfig = missingBuildersConfig;
            return ExecuteAsync(showMeButtonFlowTrackingData);
        }

        protected override NodePath GetNodePath()
        {
            // The filter order differs from the plain missing-builders command, so the same config
            // can lead to a different level.
            var levelNodes = _commandFactory.Get<FindRecommendedLevelsForMissingBuildersOfConfigCommand>().Execute(_missingBuildersConfig);
            // An empty result gives a default NodePath, which the base flow checks with IsValid
            // and rejects with a warning.
            return levelNodes.Count > 0
                ? levelNodes.Any().path
                : new NodePath();
        }

        protected override StartLevelDialogHighlightData GetDialogHighlights()
        {
            return new StartLevelDialogHighlightData() { builders = true };
        }
    }
}
