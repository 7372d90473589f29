/*
 * Supplies the repeatable-mission hooks of BaseGenerateRecommendedMissionsCommand: whether a
 * config should yield a mission, how to build it, how to order the results, how to record bucket
 * history and how many missions are allowed. Generation is gated per current city and bucket by
 * the stored repeatable mission history and a daily refresh time from MissionsConfig. Built
 * missions are stamped with their config mission type so the sort can match them against that
 * history.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class GenerateRepeatableMissionsCommand : BaseGenerateRecommendedMissionsCommand<RepeatableMissionConfig>
	{
		public GenerateRepeatableMissionsCommand()
		{
		}

		protected override bool ShouldGenerateMission(RepeatableMissionConfig config, PlayerProgressionState progressionState)
		{
			// Configs with ignoreDailyRefresh skip every history check.
			if (config.ignoreDailyRefresh)
			{
				return true;
			}
			int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
			int bucket = config.bucket;
			IMissionBucketHistoryReadonly repeatableMissionHistory = _userDataModel.GetInventory().GetMissionsInventory().GetRepeatableMissionHistory(new MissionBucketPath(currentCity, bucket));

			// With no history stored for this city and bucket, nothing blocks generation.
			if (repeatableMissionHistory == null)
			{
				return true;
			}
			RepeatableMissionsConfig repeatableMissions = _configService.GetConfig<MissionsConfig>().recommendedMissions.repeatableMissions;
			// The next refresh is computed from when the stored history was created, at the
			// configured hour and minute. Once now passes it, the bucket opens to any config.
			DateTime refreshTime = RefreshTimeHelper.NextRefreshTime(repeatableMissionHistory.GetCreatedAt(), repeatableMissions.refreshTimeHour, repeatableMissions.refreshTimeMinute);
			DateTime now = this._dateTimeService.Now(DateTimeType.Utc);
			if (now > refreshTime)
			{
				return true;
			}
			// Before the refresh, only a config of the same mission type as the recorded one may
			// generate, and only while that mission is not completed. Other configs for this
			// bucket are refused.
			MissionConfig.MissionType configMissionType = repeatableMissionHistory.GetConfigMissionType();
			bool isSameMissionType = configMissionType == config.GetMissionType();
			bool wasNotCompleted = !repeatableMissionHistory.GetWasCompleted();
			return isSameMissionType && wasNotCompleted;
		}

		protected override Mission GenerateMission(RepeatableMissionConfig config, PlayerProgressionState progressionState)
		{
			Mission mission = null;
			MissionConfig.MissionType missionType = config.GetMissionType();
			// Each supported type is delegated to its own create command, and only
			// CoffeeRushUpgradeTier also receives the progression state. Unsupported types are
			// logged and produce null.
			switch (missionType)
			{
				case MissionConfig.MissionType.TimedEvent:
					mission = this._commandFactory.Get<CreateGameplayTimedEventMissionCommand>().Execute(config);
					break;
				case MissionConfig.MissionType.CollectFromFactories:
					mission = this._commandFactory.Get<CreateCollectFromFactoriesMissionCommand>().Execute(config);
					break;
				case MissionConfig.MissionType.SpinAdWheel:
					mission = this._commandFactory.Get<CreateSpinAdWheelMissionCommand>().Execute(config);
					break;
				case MissionConfig.MissionType.DailyChallenge:
					mission = this._commandFactory.Get<CreateDailyChallengeMissionCommand>().Execute(config);
					break;
				case MissionConfig.MissionType.Quest:
					mission = this._commandFactory.Get<CreateQuestMissionCommand>().Execute(config);
					break;
				case MissionConfig.MissionType.SocialIdentityLogin:
					mission = this._commandFactory.Get<CreateSocialIdentityLoginMissionCommand>().Execute(config);
					break;
				case MissionConfig.MissionType.CoffeeRushReachMonument:
					mission = this._commandFactory.Get<CreateCoffeeRushReachMonumentMissionCommand>().Execute(config);
					break;
				case MissionConfig.MissionType.CoffeeRushUpgradeTier:
					mission = this._commandFactory.Get<CreateCoffeeRushUpgradeTierMissionCommand>().Execute(config, progressionState);
					break;
				default:
					SBDebug.LogError("Unsupported repeatable mission type", new object[]
					{
						missionType.ToString()
					});
					break;
			}
			if (mission != null)
			{
				// Stamping configMissionType lets Sort compare this mission with the type recorded
				// in its bucket's history.
				mission.configMissionType = missionType;
			}
			return mission;
		}

		protected override void Sort(List<Mission> result)
		{
			int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
			IMissionsInventoryReadonly missionsInventory = _userDataModel.GetInventory().GetMissionsInventory();
			// Missions are ordered by bucket ascending, then by priority ascending within a
			// bucket. A mission whose type matches its bucket's recorded history is raised to
			// int.MaxValue and so sorts after the others in that bucket. Example: in one bucket
			// with priorities 2 and 5, where the history matches the 2, the order is 5 then 2.
			result.Sort(delegate(Mission m1, Mission m2)
			{
				bool areDifferentBuckets = m1.bucket != m2.bucket;
				int comparison;
				if (areDifferentBuckets)
				{
					comparison = m1.bucket.CompareTo(m2.bucket);
				}
				else
				{
					int priority = m1.priority;
					int priority2 = m2.priority;
					IMissionBucketHistoryReadonly repeatableMissionHistory = missionsInventory.GetRepeatableMissionHistory(new MissionBucketPath(currentCity, m1.bucket));
					IMissionBucketHistoryReadonly repeatableMissionHistory2 = missionsInventory.GetRepeatableMissionHistory(new MissionBucketPath(currentCity, m2.bucket));
					if (repeatableMissionHistory != null && repeatableMissionHistory.GetConfigMissionType() == m1.configMissionType)
					{
						priority = int.MaxValue;
					}
					if (repeatableMissionHistory2 != null && repeatableMissionHistory2.GetConfigMissionType() == m2.configMissionType)
					{
						priority2 = int.MaxValue;
					}
					comparison = priority.CompareTo(priority2);
				}
				return comparison;
			});
		}

		protected override BaseInventoryTransaction GetHistoryTransaction(MissionBucketPath path, MissionBucketHistory history)
		{
			return new SetMissionHistoryTransaction(path, history, true);
		}

		/// <summary>
		/// The value is read from the config on every access, so a config change applies on the
		/// next read.
		/// </summary>
		protected override int MaxCount
		{
			get
			{
				return _configService.GetConfig<MissionsConfig>().recommendedMissions.repeatableMissions.maxCount;
			}
		}
	}
}
