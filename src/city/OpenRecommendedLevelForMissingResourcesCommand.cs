/*
 * Opens a level that can yield the missing resource types. The level is chosen by filtering the
 * city's level nodes, and those types are highlighted in the start dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenRecommendedLevelForMissingResourcesCommand : BaseOpenRecommendedLevelCommand
    {
        /// <summary>
        /// Stored as given and read twice: by the filters in GetNodePath and by the dialog
        /// highlights. The sequence should therefore yield the same types each time it is
        /// enumerated.
        /// </summary>
        private IEnumerable<Resource.Type> _missingResourceTypes;

        public Coroutine ExecuteAsync(IEnumerable<Resource.Type> missingResourceTypes, ShowMeButtonFlowTrackingData showMeButtonFlowTrackingData = null)
        {
            _missingResourceTypes = missingResourceTypes;
            return ExecuteAsync(showMeButtonFlowTrackingData);
        }

        protected override NodePath GetNodePath()
        {
            var levelNodes = _cityModel.GetCityConfig().levelNodes;

            // List order: unlocked, offers any missing type, not mastered, on the main branch,
            // offers all missing types, then current tier 1, 2 and 3.
            var filter = new FilterSet<LevelNodeConfig>
            {
                new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult(),
                new HasAnyResourcesLevelNodeFilter(_cityModel, _missingResourceTypes).PreventEmptyResult(),
                new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult(),
                new IsOnMainBranchLevelNodeFilter().PreventEmptyResult(),
                new HasAllResourcesLevelNodeFilter(_cityModel, _missingResourceTypes).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult(),
                new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult()
            };

            levelNodes = filter.GetFilterResult(levelNodes);

            // The node is taken from the filtered list by Any(). An empty list gives a default
            // NodePath, which the base flow checks with IsValid.
            return levelNodes.Count > 0
                ? levelNodes.Any().path
                : new NodePath();
        }

        protected override StartLevelDialogHighlightData GetDialogHighlights()
        {
            return new StartLevelDialogHighlightData() { resources = _missingResourceTypes };
        }
    }
}
