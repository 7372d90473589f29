/*
 * Runs a camera and overlay sequence that points the player at a level or building node on the
 * city map. ExecuteAsync starts Run as a coroutine. Run blocks input, resets the zoom, focuses the
 * camera on the node, and then animates the highlight panel onto the node's screen rectangle
 * before releasing input. The None type only resets the panel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class HighlightMissionNodeCommand : BaseAsyncCommand
    {
        public enum HighlightType
        {
            None,
            Level,
            Building,
        }

        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected IBlockInputEngine _blockInputEngine;
        [Inject] protected MapUIModel _mapUIModel;

        readonly Vector3 CAMERA_OFFSET_MISSIONS_VISIBLE = Vector3.right * 2f;
        readonly Vector3 CAMERA_OFFSET_NEW_MISSIONS_VISIBLE = Vector3.right * 2.5f;

        public HighlightMissionNodeCommand()
        {
        }

        public Coroutine ExecuteAsync(HighlightType highlightType, IHighlightPanel highlightPanel, NodePath nodePath = default(NodePath))
        {
            return StartCoroutine(Run(highlightType, highlightPanel, nodePath));
        }

        IEnumerator Run(HighlightType highlightType, IHighlightPanel highlightPanel, NodePath nodePath)
        {
            // This is the horizontal offset passed to the focus call: 2 units right when the map
            // UI is off, and 2.5 when it is on.
            var highlightOffset = !_mapUIModel.IsUsingMapUI ? CAMERA_OFFSET_MISSIONS_VISIBLE : CAMERA_OFFSET_NEW_MISSIONS_VISIBLE;

            // None returns here, before any input lock is taken, so it needs no unlock.
            if (highlightType == HighlightType.None)
            {
                SBDebug.AddBreadcrumb("Hide mission node highlight");

                highlightPanel.Reset();
                yield break;
            }

            string breadcrumb = string.Format("Highlight mission node {0} {1}", highlightType, nodePath);
            SBDebug.AddBreadcrumb(breadcrumb);

            // Input stays blocked from here until the panel animation has finished. The same
            // breadcrumb string is passed to the lock.
            var lockToken = _blockInputEngine.LockInput(breadcrumb);
            // The zoom goes back to 1.0 over 0.1 seconds before focusing, so the focus and the
            // screen rect measured next both work from the same zoom level.
            yield return _cityEngine.Zoom(1.0f, 0.1f);

            if (highlightType == HighlightType.Level)
            {
                yield return _cityEngine.FocusOnLevelNode(nodePath, 0.4f, highlightOffset);

                // The rect is read only after the focus coroutine has completed, so it matches the
                // camera's final position.
                var levelNodeRect = _cityEngine.ScreenRectOfLevelNode(nodePath);
                yield return highlightPanel
                    .ConfigureAnimated(levelNodeRect, HighlightConstants.LEVEL_NODE_SCALE, HighlightShape.Circle, 0.2f).WaitForCompletion();
            }
            else if (highlightType == HighlightType.Building)
            {
                var focusTask = _cityEngine.FocusOnBuildingNode(nodePath, 0.4f, highlightOffset);
                yield return focusTask;

                var buildingNodeRect = _cityEngine.ScreenRectOfBuildingNode(nodePath);
                // Buildings use a fixed 1.7 scale instead of the level-node constant, with the
                // same circle shape and 0.2 second animation.
                yield return highlightPanel.ConfigureAnimated(buildingNodeRect, 1.7f, HighlightShape.Circle, 0.2f).WaitForCompletion();
            }

            // Both Level and Building reach this unlock after their panel animation, and so does
            // any other non-None value.
            _blockInputEngine.UnlockInput(lockToken);
        }
    }
}
