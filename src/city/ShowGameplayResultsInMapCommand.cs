/*
 * Plays the map-side results of a finished level while input is locked. With no results or an
 * invalid tier path, the camera only focuses on the teasing node and shows its tooltip, or else on
 * the last unlocked main-branch level. Otherwise it focuses on the played level, starts the coin,
 * resource and daily challenge count-up, and flies competition resources to the timed event button
 * or plays a no-target animation. It then waits for the count-up. A collected builder finally
 * flies from the level to its refocused building, which is then updated.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class ShowGameplayResultsInMapCommand : BaseAsyncCommand
	{
		[Inject]
		protected IBuilderDescriptionsConfig _builderDescriptionsConfig;

		[Inject]
		protected IBlockInputEngine _blockInputEngine;

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected ICityEngine _cityEngine;

		[Inject]
		protected AuxEnginesHolder _auxScenesHolder;

		[Inject]
		protected TimedEventsContentModel _timedEventsContentModel;

		[Inject]
		protected MapUIModel _mapUIModel;

		public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
		{
			return StartCoroutine(ShowGameplayResultsRoutine(gameplayResultsParameters));
		}

		private IEnumerator ShowGameplayResultsRoutine(GameplayResultsParameters gameplayResultsParameters)
		{
			// Input stays locked on every branch below and is released only at the end, after all
			// awaited animations.
			BlockInputToken blockToken = _blockInputEngine.LockInput("ShowGameplayResults");

			//if there are no results available just focus on the active node
			if (gameplayResultsParameters == null || !gameplayResultsParameters.startParameters.tierPath.IsValid())
			{
				if (_cityEngine.HasTeasingNodeActive())
				{
					// Zero is passed as the focus duration here and for the level focuses, unlike
					// the distance-based time used for the builder below.
					yield return _commandFactory.Get<FocusOnTeasingNodeCommand>().ExecuteAsync(0.0f);
					_commandFactory.Get<TryShowTeasingNodeTooltipAnimationCommand>().Execute();
				}
				else
				{
					NodePath currentLevelPath = _cityModel.GetLastUnlockedMainBranchLevelPath();
					yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(currentLevelPath, 0.0f);
				}
			}
			else
			{
				//update the subone building immediatly before focus
				if (gameplayResultsParameters.collectedBuilder != null)
				{
					NodePath buildingPath = gameplayResultsParameters.collectedBuilder.buildingPath;
					//this needs to be instant, because the focus command accesses nodeInstances
					_cityEngine.UpdateBuildingNodeSubOneBuilderInstant(buildingPath, _cityModel);
				}

				// The played level is focused first; the rects for the count-up and competition
				// icons are read afterwards, from the level's new screen position.
				NodePath justPlayedNodePath = gameplayResultsParameters.startParameters.tierPath.nodePath;
				yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(justPlayedNodePath, 0.0f);

				if (gameplayResultsParameters.isObjectiveComplete)
				{
					Rect nodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);
					// oneTimeRewards may be null; the count-up then gets 0 coins but still gets
					// the gathered resources and the daily challenge item.
					int coins = gameplayResultsParameters.oneTimeRewards != null ? gameplayResultsParameters.oneTimeRewards.coins : 0;
					// The count-up result is kept here and yielded only after the competition
					// animation, at the end of this block.
					var resourcesRoutine = _auxScenesHolder.resourceBarEngine.CountUpCoinsResourcesAndDailyChallengeItem(
						coins, gameplayResultsParameters.gatheredResources, gameplayResultsParameters.dailyChallengeItemCollected, nodeRect.center);

					if (gameplayResultsParameters.startParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Competition)
						&& _timedEventsContentModel.IsGeneralCompetitionContentAvailable()
						&& gameplayResultsParameters.competitionResourceAmount > 0)
					{
						Vector2 timedEventButtonScreenPosition = Vector2.zero;
						bool hasTimedEventButton = false;
						// The timed event button position is looked up only without the map UI.
						// With the map UI, hasTimedEventButton stays false and the no-target
						// animation is used.
						if (!_mapUIModel.IsUsingMapUI)
						{
							var cityUIRoot = SceneRoot.GetInstance<CityUIRoot>();
							string timedEventId = gameplayResultsParameters.startParameters.timedEvent.id;
							timedEventButtonScreenPosition = cityUIRoot.GetTimedEventButtonScreenPosition(timedEventId, out hasTimedEventButton);
						}

						Rect justPlayedNodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);
						Sprite competitionResourceSprite = _timedEventsContentModel.GetGeneralCompetitionContent().resourceSprite;

						// Both branches wait on the DOTween sequence through WaitForCompletion
						// before moving on.
						if (hasTimedEventButton)
						{
							YieldInstruction competitionResourceRoutine = _auxScenesHolder.flyingIconOverlayEngine
								.AnimateCurveFlyingIconsSequence(
									gameplayResultsParameters.competitionResourceAmount,
									justPlayedNodeRect.center,
									timedEventButtonScreenPosition,
									competitionResourceSprite)
								.WaitForCompletion();

							yield return competitionResourceRoutine;
						}
						else
						{
							YieldInstruction competitionResourceRoutine = _auxScenesHolder.flyingIconOverlayEngine.
								AnimateLevelRewardNoTargetSequence(
									competitionResourceSprite,
									justPlayedNodeRect.center,
									gameplayResultsParameters.competitionResourceAmount)
								.WaitForCompletion();

							yield return competitionResourceRoutine;
						}
					}

					yield return resourcesRoutine;
				}

				//check for builder
				if (gameplayResultsParameters.collectedBuilder != null)
				{
					//we need to refetch/recalculate the level rect because the node will have shifted to center screen with focus
					Rect justPlayedNodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);
					NodePath buildingPath = gameplayResultsParameters.collectedBuilder.buildingPath;
					Rect buildingRect = _cityEngine.ScreenRectOfBuildingNode(buildingPath);
					// Travel time is the distance in screen widths. For example, 540 px on a 1080
					// px wide screen gives 0.5, and the clamp keeps it between 0.5 and 1.0, so
					// 2160 px gives 1.0 rather than 2.0.
					float duration = Vector2.Distance(justPlayedNodeRect.center, buildingRect.center) / Screen.width; //the time is dependent on the travel distance
					duration = Mathf.Clamp(duration, 0.5f, 1.0f);

					// The same duration drives both this camera focus and the builder icon's
					// flight.
					yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(buildingPath, duration);

					//we need to refetch/recalculate again because the focus command will have moved the nodes
					justPlayedNodeRect = _cityEngine.ScreenRectOfLevelNode(gameplayResultsParameters.startParameters.tierPath.nodePath);
					Sprite builderSpriteToUse = _builderDescriptionsConfig.GetDescriptionForType(gameplayResultsParameters.collectedBuilder.type).icon;
					buildingRect = _cityEngine.ScreenRectOfBuildingNode(buildingPath);

					_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.BEAVER_WALK, true);
					yield return _auxScenesHolder.flyingIconOverlayEngine.AnimateFlyingIcon(
																				  FlyingIconOverlayRoot.SingleIconAnimationType.DirectFly,
																				  builderSpriteToUse,
																				  justPlayedNodeRect.center,
																				  buildingRect.center,
																				  Quaternion.identity,
																				  duration);

					//update the subone building
					yield return _commandFactory.Get<UpdateConstructionSiteWithBuilderCommand>().ExecuteAsync(buildingPath);
				}
			}

			// The unlock comes after the construction-site update, so input stays blocked through
			// it.
			_blockInputEngine.UnlockInput(blockToken);
		}
	}
}
