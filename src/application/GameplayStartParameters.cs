/*
 * Bundles the inputs for starting a gameplay session: level identity, tracking names, rewards,
 * difficulty adjustments, display switches and timed-event data. It also offers helpers that test
 * the attached timed event, and every helper returns false when no timed event is set.
 */
using fenlevio.city;
using fenlevio.city.config;

namespace fenlevio.application
{
	public class GameplayStartParameters
	{
		public string levelName;
		/// <summary>
		/// Set by SegmentedLevelHelper.AssignSegmentedLevelNameHash only for level names that start
		/// with the segmented prefix, and left unset for other names.
		/// </summary>
		public string segmentedLevelNameHash;
		public string levelNumberText;
		public string maxLevelNumberText;
		public string levelNameForTracking;
		public TierPath tierPath;
		public LevelTierRewards potentialOneTimeRewards;
		public BuilderTierConfig builderReward;
		public string backgroundId;
		public string companionId;
		public string showMeId;
		public string missionId;
		public float bubbleColorDifficultyAdjustment;
		public float shotCountAdjustmentFactor;
		public float pixieBuildPercentOverride;
		public CityLevelNodeInfo cityLevelNodeInfo;
		/// <summary>
		/// Created with the object, so callers can fill in rewards without a null check.
		/// </summary>
		public ResourceRewards resourceRewards = new ResourceRewards();
		public bool isMasteredLevel;
		public bool suppressRoundTracking;
		public TimedEvent timedEvent;
		public TimedEventBasicThemeDescriptionConfig timedEventBasicThemeDescriptionConfig;
		public int timedEventLevel;
		public bool suppressResourcePayout;
		public bool suppressScoreDisplay;
		public bool skipWinDialog;
		public bool isMirrored;
		
		//Debug use only
		public LevelTierOverrides overrides = new LevelTierOverrides();
		/// <summary>
		/// Like overrides, this starts non-null, so debug code can write into it directly.
		/// </summary>
		public AdditiveLevelTierOverrides additiveOverrides = new AdditiveLevelTierOverrides();

		/// <summary>
		/// Checks that the event is active at the given time and is of the given type, while
		/// IsPartOfTimedEventType checks the type alone.
		/// </summary>
		public bool IsPartOfActiveTimedEventType(TimedEventConstants.Type type, System.DateTime dateTime)
		{
			return timedEvent != null && timedEvent.IsActive(dateTime) && timedEvent.Type == type;
		}
		
		public bool IsLevelFromSeperateTimedEventMap()
		{
			// Only Survival and TreasureHunt events count as levels from a separate map.
			return timedEvent != null && (timedEvent.Type == TimedEventConstants.Type.Survival || timedEvent.Type == TimedEventConstants.Type.TreasureHunt);
		}

		public bool IsPartOfTimedEventType(TimedEventConstants.Type type)
		{
			return timedEvent != null && timedEvent.Type == type;
		}
	}

	/// <summary>
	/// Contains level information that is saved to save files and is therefore preferred over the extensible resource rewards
	/// </summary>
	public class CityLevelNodeInfo
	{
		public bool isMonumentOrRoadblock;
		public string monumentOrRoadblockLocaKey;
	}
}
