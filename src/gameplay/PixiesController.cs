/*
 * Decides each pixie's next step when the pixie engine reports on it. A pixie that reaches its
 * target explodes that bubble's grid node and is removed. A pixie that asks for a bubble gets an
 * on-screen bubble that no active pixie targets. If none is free, it idles at the screen top while
 * the level can still scroll, and otherwise it is removed. The engine listeners are attached once
 * the engines-loaded signal fires, and are skipped when there is no pixie engine.
 */
using System.Collections.Generic;

using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class PixiesController : BaseController
    {
        [Inject]
        protected GameplayEngines _gameplayEngines;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected GameplayStateModel _gameplayStateModel;
        [Inject]
        protected PixiesModel _pixiesModel;
        [Inject]
        protected GameplaySignals _gameplaySignals;
        [Inject]
        protected ILevelScrollEngine _levelScrollEngine;

        /// <summary>
        /// Every target assignment, including an idle wait with a null target, counts as a search.
        /// For example, after two retargets and one idle wait, the next request destroys the pixie.
        /// </summary>
        private const int MAX_BUBBLE_SEARCHES = 3;

        protected override void OnPostConstruct()
        {
            _gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
        }

        private void HandleGameplayEnginesLoaded()
        {
            // Removed at once so the hookup runs only on the first load signal.
            _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
            if (_gameplayEngines.pixiesEngine != null)
            {
                _gameplayEngines.pixiesEngine.PixieReachedTargetSignal.AddListener(HandlePixieReachedTargetSignal);
                _gameplayEngines.pixiesEngine.PixieRequestBubbleSignal.AddListener(HandlePixieRequestBubbleSignal);
            }
        }

        protected override void OnDeconstruct()
        {
            if (_gameplayEngines.pixiesEngine != null)
            {
                _gameplayEngines.pixiesEngine.PixieReachedTargetSignal.RemoveListener(HandlePixieReachedTargetSignal);
                _gameplayEngines.pixiesEngine.PixieRequestBubbleSignal.RemoveListener(HandlePixieRequestBubbleSignal);
            }
        }

        /// <summary>
        /// The pixie is removed from the model first, so its target stops being excluded from other
        /// pixies' searches.
        /// </summary>
        private void DestroyPixie(PixiesData pixieData)
        {
            _pixiesModel.activePixies.Remove(pixieData);
            _gameplayEngines.pixiesEngine.DestroyPixie(pixieData);
        }

        private void SetPixieTargetData(PixiesData pixieData, BubbleData targetBubble)
        {
            pixieData.targetBubbleData = targetBubble;
            pixieData.searchCount++;
        }

        private void HandlePixieReachedTargetSignal(PixiesData pixieData)
        {
            BubbleData targetBubble = pixieData.targetBubbleData;

            //Check if the bubble is still valid otherwise do nothing
            if (targetBubble != null && targetBubble.state != BubbleState.Destroyed)
            {
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(
                    new ExplodeGridNodesEffectData(new List<GridNodeData>
                    {
                        targetBubble.GridNodeData
                    }, GridNodesExplosionReason.Pixie));

                pixieData.targetBubbleData = null;
            }

            // Runs whether or not the explosion happened, so a pixie is always spent when it
            // arrives.
            DestroyPixie(pixieData);
        }

        private void HandlePixieRequestBubbleSignal(PixiesData pixieData)
        {
            bool notTargeted = true;

            if (pixieData.searchCount < MAX_BUBBLE_SEARCHES)
            {
                // A copy is filtered, so the model's on-screen list stays untouched.
                List<BubbleData> bubblesOnScreenCopy =
                    new List<BubbleData>(
                        _gameplayStateModel.completelyOnScreenBubbles);

                FilterListWithOtherPixiesTargets(bubblesOnScreenCopy);

                if (bubblesOnScreenCopy.Count > 0)
                {
                    // Any() is called only after the Count check, so it never runs on an empty
                    // list.
                    BubbleData newTargetBubbleData = bubblesOnScreenCopy.Any();
                    SetPixieTargetData(pixieData, newTargetBubbleData);
                    _gameplayEngines.pixiesEngine.SetPixiesTargetBubble(pixieData, newTargetBubbleData);
                    notTargeted = false;
                }
                else if (_levelScrollEngine.DistanceAllowedToMove >= 10f)
                {
                    SetPixieTargetData(pixieData, null);
                    _gameplayEngines.pixiesEngine.SetPixieIdle(pixieData, _levelScrollEngine.GetCurrentScreenTopY());
                    notTargeted = false;
                }
            }

            if (notTargeted)
            {
                DestroyPixie(pixieData);
            }
        }

        /// <summary>
        /// Drops every bubble that an active pixie currently targets, one copy per pixie, so two
        /// pixies are not sent to the same bubble.
        /// </summary>
        private void FilterListWithOtherPixiesTargets(List<BubbleData> bubbleList)
        {
            List<PixiesData> activePixies = _pixiesModel.activePixies;
            for (int i = 0; i < activePixies.Count; i++)
            {
                BubbleData targetBubbleData = activePixies[i].targetBubbleData;
                if (bubbleList.Contains(targetBubbleData))
                {
                    bubbleList.Remove(targetBubbleData);
                }
            }
        }
    }
}
