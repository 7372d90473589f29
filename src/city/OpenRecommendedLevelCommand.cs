/*
 * Opens the start dialog for a node chosen by the caller, using the shared recommended-level flow
 * with default highlights.
 */
using UnityEngine;
using fenlevio.city;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenRecommendedLevelCommand : BaseOpenRecommendedLevelCommand
    {
        private NodePath _nodePath;

        public Coroutine ExecuteAsync(NodePath nodePath)
        {
            _nodePath = nodePath;
            // The null is the tracking data for the base ExecuteAsync, so this path sends no
            // show-me tracking.
            return ExecuteAsync(null);
        }

        protected override NodePath GetNodePath()
        {
            return _nodePath;
        }

        protected override StartLevelDialogHighlightData GetDialogHighlights()
        {
            return new StartLevelDialogHighlightData();
        }
    }
}
