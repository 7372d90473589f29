/*
 * Plays the city-side sequence after a level finishes, with input locked from start to end.
 * Without valid results it only focuses the camera on the last unlocked main-branch level. With
 * results it adds any newly earned building node, focuses on the level just played and counts up
 * rewards if the objective was met. If a builder was collected, it then flies the builder icon to
 * the building and updates the construction site. Each animation step is awaited before the next
 * one starts.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowGameplayResultsCommand : BaseAsyncCommand
    {
        [Inject] protected IBuilderDescriptionsConfig _builderDescriptionsConfig;
        [Inject] protected IBlockInputEngine _blockInputEngine;
        [Inject] protected CityModel _cityModel;
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected AuxEnginesHolder _auxScenesHolder;

        public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
        {
            return StartCoroutine(ShowGameplayResultsRoutine(gameplayResultsParameters));
        }

        private System.Collections.IEnumerator ShowGameplayResultsRoutine(GameplayResultsParameters gameplayResultsParameters)
        {
            BlockInputToken blockToken = _blockInputEngine.LockInput("ShowGameplayResults");

            // Null results and results whose tier path is not valid take the same fallback path.
            if (gameplayResultsParameters == null || !gameplayResultsParameters.startParameters.tierPath.IsValid())
            {
                NodePath currentLevelPath = _cityModel.GetLastUnlockedMainBranchLevelPath();

                yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(currentLevelPath, 0.0f);
            }
            else
            {
                // Add new building node
                if (gameplayResultsParameters.collectedBuilder != null)
                {
                    NodePath buildingPath = gameplayResultsParameters.collectedBuilder.buildingPath;
                    // The building node is updated instantly before any camera move, so it already
                    // exists when its screen rect is read below.
                    _cityEngine.UpdateBuildingNodeSubOneBuilderInstant(buildingPath, _cityModel);
                }

                NodePath justPlayedNodePath = gameplayResultsParameters.startParameters.tierPath.nodePath;

                yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(justPlayedNodePath, 0.0f);

                if (gameplayResultsParameters.isObjectiveComplete)
                {
                    // We use the node rect to correctly position the flying icon in the resource bar.
                    Rect nodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);

                    // Missing one-time rewards count as zero coins, while resources and the daily
                    // challenge item are still counted up.
                    int coins = gameplayResultsParameters.oneTimeRewards == null ? 0 : gameplayResultsParameters.oneTimeRewards.coins;
                    // Animated resources count-up
                    yield return _auxScenesHolder.resourceBarEngine.CountUpCoinsResourcesAndDailyChallengeItem(
                        coins,
                        gameplayResultsParameters.gatheredResources,
                        gameplayResultsParameters.dailyChallengeItemCollected,
                        nodeRect.center
                        );
                }

                // Animate beaver flying if there is a new building node
                if (gameplayResultsParameters.collectedBuilder != null)
                {
                    // Level node screen rect
                    Rect justPlayedNodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);

                    NodePath buildingPath = gameplayResultsParameters.collectedBuilder.buildingPath;
                    Rect buildingRect = _cityEngine.ScreenRectOfBuildingNode(buildingPath);
                    // Flight time is the on-screen distance divided by screen width, clamped to
                    // 0.5–1 seconds. On a 1080-pixel-wide screen, 270 pixels gives 0.25 and rises
                    // to 0.5, 810 gives 0.75, and 1620 gives 1.5 and drops to 1.
                    float duration = Vector2.Distance(justPlayedNodeRect.center, buildingRect.center) / Screen.width;
                    duration = Mathf.Clamp(duration, 0.5f, 1f);
                    yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(buildingPath,
                        duration);

                    // Get the screen rects again
                    justPlayedNodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);
                    // The icon shown in flight is the one from the collected builder type's
                    // description.
                    Sprite builderSpriteToUse = _builderDescriptionsConfig.GetDescriptionForType(gameplayResultsParameters.collectedBuilder.type).icon;
                    // Get new screen rect after the city overview has focused on the building node.
                    buildingRect = _cityEngine.ScreenRectOfBuildingNode(buildingPath);

                    // Beaver sound
                    _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.BEAVER_WALK, true);

                    // Animates moving the recently earned beaver to the top of the building node.
                    yield return _auxScenesHolder.flyingIconOverlayEngine.AnimateFlyingIcon(
                        FlyingIconOverlayRoot.SingleIconAnimationType.DirectFly,
                        builderSpriteToUse,
                        justPlayedNodeRect.center,
                        buildingRect.center,
                        Quaternion.identity,
                        duration,
                        0f);

                    // The construction site is updated only after the icon animation has finished.
                    yield return _commandFactory.Get<UpdateConstructionSiteWithBuilderCommand>().ExecuteAsync(buildingPath);
                }
            }
            // Unlocking happens only here, so input stays locked until every awaited step above
            // has completed.
            _blockInputEngine.UnlockInput(blockToken);
        }
    }
}
