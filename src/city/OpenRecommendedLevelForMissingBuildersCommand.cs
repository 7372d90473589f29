/*
 * Opens a level from FindRecommendedLevelsForMissingBuildersCommand for the given builders config,
 * with builder highlights.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenRecommendedLevelForMissingBuildersCommand : BaseOpenRecommendedLevelCommand
    {
        private IBuildersDependentConfig _missingBuildersConfig;

        /// <summary>
        /// The tracking data has no default here, so callers must pass it, even if they pass null.
        /// </summary>
        public Coroutine ExecuteAsync(IBuildersDependentConfig missingBuildersConfig, ShowMeButtonFlowTrackingData showMeButtonFlowTrackingData)
        {
            _missingBuildersConfig = missingBuildersConfig;
            return ExecuteAsync(showMeButtonFlowTrackingData);
        }

        protected override NodePath GetNodePath()
        {
            var levelNodes = _commandFactory.Get<FindRecommendedLevelsForMissingBuildersCommand>().Execute(_missingBuildersConfig);
            // The node is taken from the list by Any(). An empty list gives a default NodePath,
            // which the base flow checks with IsValid.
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
