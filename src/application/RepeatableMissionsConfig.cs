        /*
         * Serializable mission settings: repeatable missions with a refresh time, a count cap and
         * a timed-event flag, and non-repeatable missions grouped into four lists chosen by the
         * player's progression state. Each mission entry stores its type as a string, and
         * MissionConfig parses it into MissionType on demand, falling back to None with an error
         * log.
         */
        using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class RepeatableMissionsConfig
	{
		/// <summary>
		/// With refreshTimeHour below, the default refresh point is 02:00; the clock it is compared
		/// against is chosen by the caller.
		/// </summary>
		public int refreshTimeMinute = 0;
		public bool isTimedEventMissionEnabled = false;

		public int maxCount = 3;
		
		public int refreshTimeHour = 2;
	
		public List<RepeatableMissionConfig> missions = new List<RepeatableMissionConfig> ();	
	}

	[Serializable]
	public class NonRepeatableMissionsConfig
	{
		public int maxCount = 3;
		public int closeToCompletionMaxMissingAmount = 2;
		public int bucketRefreshTimeMinutes = 60;

		public List<MissionConfig> betweenBlockers = new List<MissionConfig> ();
		public List<MissionConfig> atMonument = new List<MissionConfig> ();
		public List<MissionConfig> atRoadblock = new List<MissionConfig> ();
		public List<MissionConfig> revisiting = new List<MissionConfig> ();

		/// <summary>
		/// Returns the stored list itself, so changes made by the caller alter this config.
		/// </summary>
		public List<MissionConfig> Get(city.PlayerProgressionState.Type state)
		{
			switch (state) {
			case city.PlayerProgressionState.Type.BetweenBlockers:
				return betweenBlockers;
			case city.PlayerProgressionState.Type.AtMonument:
				return atMonument;
			case city.PlayerProgressionState.Type.AtRoadblock:
				return atRoadblock;
			case city.PlayerProgressionState.Type.RevisitingCity:
				return revisiting;
			default:
				// An unmapped state logs an error and yields null, so callers must null-check the
				// result.
				SBDebug.LogError("Unknown player state", state.ToString());
				return null;
			}
		}
	}

	[Serializable]
	public class MissionConfig
	{		
		/// <summary>
		/// Explicit values pin each member's number, so reordering the members does not renumber
		/// them.
		/// </summary>
		public enum MissionType
		{
			None = 0,
			BeatNextLevel = 1,
			BeatALevelT2 = 2,
			BeatALevelT3 = 3,
			BeatASidebranchLevelT1 = 4,
			BeatASidebranchLevelT2 = 5,
			BeatASidebranchLevelT3 = 6,
			Trade = 7,
			BuildFactoryOrRestaurantCloseToCompletion = 8,
			BuildFactoryOrRestaurantFarFromCompletion = 9,
			BuildFactoryOrRestaurant = 10,
			UpgradeFactory = 11,
			BuildMonument = 12,
			BuildRoadblock = 13,
			GoToCity = 14,
			CollectFromFactories = 15,
			SpinAdWheel = 16,
			DailyChallenge = 17,
			SocialIdentityLogin = 18,
			TimedEvent = 19,
			CoffeeRushReachMonument = 20,
			CoffeeRushUpgradeTier = 21,
			Quest = 22
		}

		public enum ResourceRequirement
		{
			Any,
			MonumentResource
		}

		/// <summary>
		/// Holds the MissionType name, such as "Trade"; GetMissionType parses it.
		/// </summary>
		public string type;
		public int bucket;
		public int priority;

		public MissionType GetMissionType()
		{
			MissionType missionType;
			if (EnumUtils.TryParseEnum(type, out missionType)) {
				return missionType;
			}

			// A name that does not parse logs an error and maps to None instead of throwing.
			SBDebug.LogError("Unsupported type", type);

			return MissionType.None;
		}
	}

	public class RepeatableMissionConfig : MissionConfig
	{
		public bool ignoreDailyRefresh = false;
	}
}
