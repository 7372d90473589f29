/*
 * Turns mission configs into a capped, ordered list of recommended missions and can record which
 * missions were chosen. Subclasses supply the filter, the mission creation, the sort, the cap and
 * the history transaction, and Execute calls them in that order. It then keeps one mission per
 * bucket. Unless the run is a dry run, each kept mission writes a history entry for the current
 * city and its bucket into the inventory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public abstract class BaseGenerateRecommendedMissionsCommand<TConfig> : BaseCommand where TConfig : MissionConfig
	{
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ConfigService _configService;
		[Inject] protected IDateTimeService _dateTimeService;

		/// <summary>
		/// Configs that fail the filter, or that yield a null mission, are dropped before sorting.
		/// With isDryRun set, the same selection is returned but no history is written.
		/// </summary>
		public List<Mission> Execute(List<TConfig> configs, PlayerProgressionState progressionState, bool isDryRun)
		{
			List<Mission> result = new List<Mission>();

			foreach (TConfig config in configs)
			{
				bool shouldGenerateMission = ShouldGenerateMission(config, progressionState);
				if (shouldGenerateMission)
				{
					Mission mission = GenerateMission(config, progressionState);
					if (mission != null)
					{
						result.Add(mission);
					}
				}
			}

			Sort(result);

			result = SelectOneMissionPerBucketWithMaxCount(result);

			if (!isDryRun)
			{
				RecordHistory(result);
			}

			return result;
		}

		private List<Mission> SelectOneMissionPerBucketWithMaxCount(List<Mission> recommendedMissions)
		{
			List<Mission> result = new List<Mission>();

			int lastBucket = Int32.MinValue; // The first one is the selected
			foreach (var mission in recommendedMissions)
			{
				// The cap is checked before each pick, so a MaxCount of 0 returns an empty list.
				if (result.Count >= MaxCount)
				{
					break;
				}

				// A mission is kept only when its bucket is above the last kept one, so lower or
				// equal buckets are skipped. After sorting, buckets 1,1,2,0,3 keep the first 1,
				// then 2 and 3.
				if (mission.bucket > lastBucket)
				{
					lastBucket = mission.bucket;
					result.Add(mission);
				}
			}

			return result;
		}

		private void RecordHistory(List<Mission> result)
		{
			int cityIndex = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
			DateTime utcNow = _dateTimeService.Now(DateTimeType.Utc);

			foreach (Mission mission in result)
			{
				MissionBucketHistory history = new MissionBucketHistory
				{
					configMissionType = mission.configMissionType,
					createdAt = utcNow
				};

				MissionBucketPath path = new MissionBucketPath(cityIndex, mission.bucket);

				BaseInventoryTransaction transaction = GetHistoryTransaction(path, history);

				_userDataModel.ModifyInventory(transaction);
			}
		}

		protected abstract bool ShouldGenerateMission(TConfig config, PlayerProgressionState progressionState);

		protected abstract Mission GenerateMission(TConfig config, PlayerProgressionState progressionState);

		protected abstract void Sort(List<Mission> result);

		protected abstract int MaxCount { get; }

		protected abstract BaseInventoryTransaction GetHistoryTransaction(MissionBucketPath path,
			MissionBucketHistory history);

		/// <summary>
		/// The Conditional attribute removes calls to this method unless the SPIRIT_BUBBLES_CI
		/// symbol is defined.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_PrintMissions(List<Mission> missions)
		{
			string result = "Missions from " + GetType().ToString() + "\n";
			foreach (Mission mission in missions)
			{
				result = result + mission + "\n";
			}

			result.Remove(result.Length - 1);
		}
	}
}
