/*
 * Builds the map screen for the current stage of a survival event. It creates one level node per
 * slot, marks each completed, current or locked against the count of levels beaten, and places a
 * reward cage for the stage's last level. While the event is unfinished it also adds a player
 * icon. Configure must run before AnimatePlayerIconLocation or HideCage, since it creates the
 * nodes, indicator and cage they use. Presses on the button over the current node go out through
 * startButtonPressedSignal.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.application
{
public class SurvivalThemeBackground : MonoBehaviour
{
	public readonly Signal startButtonPressedSignal = new Signal();

	public List<RectTransform> levelNodeLocations;

	public RectTransform rewardLocation;

	public UnityEngine.UI.Button activeLevelNodeButton;

	public Transform elementLocationsContainer;

	/// <summary>
	/// Level number the indicator sits on; it changes only after an animation finishes.
	/// </summary>
	private int _currentIconLocation;

	/// <summary>
	/// Keyed by absolute level number (minLevel + slot index), so icon code can look nodes up by
	/// the levels-beaten count directly.
	/// </summary>
	private readonly Dictionary<int, SurvivalLevelNodeBehavior> levelNodes = new Dictionary<int, SurvivalLevelNodeBehavior>();

	private SurvivalEventProgressIndicatorBehaviour _locationIndicator;

	private SurvivalTimedEvent _survivalTimedEvent;

	private SurvivalEventCageBehaviour _cage;

	public void Configure(SurvivalTimedEvent timedEvent,
						  TimedEventSurvivalGeneralDescriptionConfig generalDescriptionConfig,
						  RewardItemDescriptionConfig rewardItemDescriptionConfig,
						  Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs,
						  CalculateAvailableRewardItemCommand availableRewardItemCalculator,
						  SurvivalTimedEventFallback fallback = default(SurvivalTimedEventFallback),
						  bool didJustWin = false)
	{
		_survivalTimedEvent = timedEvent;
		levelNodes.Clear();

		ITimedEventSurvivalProgressReadonly progress = timedEvent.progress.GetSurvivalProgress();
		SurvivalStageConfig config = timedEvent.GetCurrentStageConfig();
		TimedEventConstants.SurvivalStage stage = config.GetStageEnum();

		// Stays disabled unless some node in this stage equals the levels-beaten count.
		activeLevelNodeButton.interactable = false;

		for (int i = 0; i < config.levelCount; i++)
		{
			SurvivalLevelNodeBehavior obj;
			if (stage == TimedEventConstants.SurvivalStage.Stage1)
			{
				// Slot i is parented to levelNodeLocations[i], so the list needs at least
				// levelCount entries.
				obj = Instantiate(generalDescriptionConfig.stage1LevelNodePrefab, levelNodeLocations[i]);
			}
			else if (stage == TimedEventConstants.SurvivalStage.Stage2)
			{
				obj = Instantiate(generalDescriptionConfig.stage2LevelNodePrefab, levelNodeLocations[i]);
			}
			else
			{
				SBDebug.LogWarning(
						"LevelNodePrefab not found for survival " + stage +
						" in TimedEventSurvivalGeneralDescriptionConfig", null);
				obj = Instantiate(generalDescriptionConfig.stage1LevelNodePrefab, levelNodeLocations[i]);
			}

			int levelNodeNumber = config.minLevel + i;
			SurvivalLevelNodeBehavior.State state;
			int levelsBeaten = progress.GetNumberOfLevelsBeaten();
			// Example: minLevel 5, levelsBeaten 6 gives node 5 Completed, node 6 Current and nodes
			// 7 and up Locked.
			if (levelNodeNumber == levelsBeaten)
			{
				state = SurvivalLevelNodeBehavior.State.Current;
				activeLevelNodeButton.interactable = true;
				activeLevelNodeButton.transform.position = obj.transform.position;
				activeLevelNodeButton.AddClickListener(HandleActiveLevelNodeButton);
			}
			else if (levelNodeNumber < levelsBeaten)
			{
				state = SurvivalLevelNodeBehavior.State.Completed;
			}
			else
			{
				state = SurvivalLevelNodeBehavior.State.Locked;
			}

			// Passes the 1-based position within the stage, not the absolute level number.
			obj.Configure(state, i + 1);
			levelNodes.Add(levelNodeNumber, obj);
		}

		// Example: minLevel 5, levelCount 4 gives 8; that level's entry supplies the cage reward
		// ID.
		int lastLevel = config.minLevel + (config.levelCount - 1);
		string rewardID = timedEvent.config.survivalConfig.levelNodes[lastLevel].rewardId;
		TimedEventRewards rewards =
			timedEvent.config.survivalConfig.allRewards.Find(x => x.id == rewardID);

		_cage = Instantiate(generalDescriptionConfig.cagePrefab, rewardLocation);
		List<RewardItemConfig> availableRewards = availableRewardItemCalculator.Execute(rewards.rewards);
		_cage.Configure(availableRewards, rewardItemDescriptionConfig, hatIconDescriptionConfigs, true);

		if (!_survivalTimedEvent.IsComplete())
		{
			_locationIndicator = Instantiate(
					generalDescriptionConfig.progressIndicatorPrefab,
					elementLocationsContainer);
			SetUpInitialPlayerIconLocation(fallback, didJustWin);
		}
	}

	private void SetUpInitialPlayerIconLocation(SurvivalTimedEventFallback fallback, bool didJustWin)
	{
		int startLevel = _survivalTimedEvent.progress.GetSurvivalProgress().GetNumberOfLevelsBeaten();
		// One past the stage's last level, e.g. 5 + 4 = 9.
		int maxJourneyLevel =
			_survivalTimedEvent.GetCurrentStageConfig().levelCount +
			_survivalTimedEvent.GetCurrentStageConfig().minLevel;

		// A fallback sets the start outright. Otherwise the icon steps back one node after a win,
		// so AnimatePlayerIconLocation can move it forward. It also steps back when the count has
		// run past the stage, e.g. 9 becomes 8, the last node.
		if (fallback.hasFallback)
		{
			startLevel = fallback.from;
		}
		else if (didJustWin || startLevel >= maxJourneyLevel)
		{
			startLevel -= 1;
		}

		_currentIconLocation = startLevel;

		// The clamp changes only the node used for placement; _currentIconLocation keeps the
		// unclamped value.
		if (startLevel >= maxJourneyLevel)
		{
			SBDebug.LogWarning("Start level for initial player position is higher that expected.",
							   startLevel.ToString());
			startLevel = Mathf.Min(startLevel, maxJourneyLevel - 1);
		}

		_locationIndicator.transform.position = levelNodes[startLevel].playerIconLocation.position;
	}

	public IEnumerator AnimatePlayerIconLocation()
	{
		int newLocation = _survivalTimedEvent.progress.GetSurvivalProgress().GetNumberOfLevelsBeaten();
		// Moves only to a different level inside this stage while the event is still running.
		if (newLocation != _currentIconLocation && _survivalTimedEvent.GetCurrentStageConfig().ContainsLevel(newLocation) &&
			!_survivalTimedEvent.IsComplete())
		{
			Sequence locationSequence = TweenFactory.UISequence().SetRecyclable().SetAutoKill();
			// Holds the start and every node up to the target. Moving from 6 to 8 gives three
			// points: 6, 7, 8.
			Vector3[] intermediatePositions = new Vector3[Mathf.Abs(newLocation - _currentIconLocation) + 1];
			for (int i = 0; i < intermediatePositions.Length; i++)
			{
				int positionLP;
				if (newLocation < _currentIconLocation)
				{
					positionLP = _currentIconLocation - i;
				}
				else
				{
					positionLP = _currentIconLocation + i;
				}

				intermediatePositions[i] = levelNodes[positionLP].playerIconLocation.position;
			}

			// The path lasts 0.3 seconds per point, so three points take 0.9 seconds.
			locationSequence.Append(_locationIndicator.transform.DOPath(intermediatePositions,
																		intermediatePositions.Length * 0.3f,
																		PathType.CatmullRom,
																		PathMode.Ignore,
																		5,
																		Color.black));
			yield return locationSequence.WaitForCompletion();

			// Updated only after the tween completes, so the next call starts from the node
			// actually reached.
			_currentIconLocation = newLocation;
		}
	}

	public void HideCage()
	{
		_cage.gameObject.SetActive(false);
	}

	private void HandleActiveLevelNodeButton()
	{
		startButtonPressedSignal.Dispatch();
	}
}
}
