/*
 * Sends a daily challenge tracking event built from the user's challenge inventory: uuid, city,
 * remaining items, objective, reward amount and type, a state string and a creation stamp at day
 * precision. If the reward is null, it applies a repair transaction, logs a warning and sends
 * nothing.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.city
{
	public class TrackDailyChallengeCommand : foundation.BaseCommand
	{
		[Inject] protected application.UserDataModel _userDataModel;
		[Inject] protected application.ITrackingService _trackingService;
		[Inject] protected application.IDateTimeService _dateTimeService;

		public virtual void Execute()
		{
			var userInventory = _userDataModel.GetInventory();
			var dailyChallengeInventory = userInventory.GetDailyChallengeInventory();

			var reward = dailyChallengeInventory.GetReward();

			if (reward == null)
			{
				_userDataModel.ModifyInventory(new application.FixDailyChallengeRewardTransaction());
				SBDebug.LogWarning($"Daily challenge reward was null");
				return;
			}

			var parameters = new Dictionary<string,object>()
			{
				{"uuid", dailyChallengeInventory.GetUUID()},
				{"city", dailyChallengeInventory.GetCity()},
				{"itms_remain", dailyChallengeInventory.GetRemainingNodes().Count},
				{"o_index", dailyChallengeInventory.GetObjective()},
				{"r_amount", reward.count},
				{"r_type", (int)reward.type},
				{"chl_state", GetDailyChallengeState(dailyChallengeInventory)},
				{"start_ts", GetCreationDayTimestamp(dailyChallengeInventory.GetCreationTime())}
			};

			_trackingService.TrackDailyChallenge(parameters);
		}

		/// <summary>
		/// The checks run in order, so an invalid challenge reports invalid even if collected, and
		/// a collected one reports collected even after its time is up.
		/// </summary>
		private string GetDailyChallengeState(application.IDailyChallengeInventoryReadonly dailyChallenge) {
			if(!dailyChallenge.IsValid()){
				return "invalid";
			}

			if(dailyChallenge.GetCollected()){
				return "collected";
			}

			if(dailyChallenge.TimeUp(_dateTimeService.Now(application.DateTimeType.Local))){
				return "timeup";
			}
			return "in_progress";
		}

		/// Creation date with lower granularity: day, instead of ms
		private static int GetCreationDayTimestamp(DateTime creationTime)
		{
			// Packs the date as decimal digits: year, then two digits for month, then two for day,
			// so a later day always gives a larger number.
			return creationTime.Year * 10000 + creationTime.Month * 100 + creationTime.Day;
		}
	}

}
