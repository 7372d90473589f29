/*
 * Sends a missions tracking event for a city badge action. The event carries the badge's id, type
 * and progress percentage, plus any positive reward amounts.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class TrackCityBadgeCommand : BaseCommand
	{
		[Inject] protected ITrackingService _trackingService;
		[Inject] protected CityModel _cityModel;

		public void Execute(string action, Data data)
		{
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData["m_act"] = action;
			eventData["m_id"] = GetTrackingID(data.badge);

			eventData["m_type"] = data.badge.type.ToString();
			// Progress is floored, so a normalized 0.999 reports 99 and only a full badge reports
			// 100.
			eventData["m_pro"] = Mathf.FloorToInt(data.badge.GetNormalizedProgress() * 100);

			if (data.reward != null)
			{
				if (data.reward.screwMagnetAmount > 0) eventData["nb1"] = data.reward.screwMagnetAmount;
				if (data.reward.fireballAmount > 0) eventData["nb2"] = data.reward.fireballAmount;
				if (data.reward.bombRushAmount > 0) eventData["nb3"] = data.reward.bombRushAmount;
				if (data.reward.unlimitedLivesMinutes > 0) eventData["n_ulive"] = data.reward.unlimitedLivesMinutes;
			}

			_trackingService.TrackMissions(eventData);
		}

		public struct Data
		{
			public CityBadge badge;
			public CityBadgeRewardConfig reward;
		}

		private string GetTrackingID(CityBadge badge)
		{
			int cityIndex = _cityModel.GetCityIndex();
			// The id is the city index times 100 plus the badge type's numeric value; city 3 with
			// type value 2 gives "302".
			return (cityIndex * 100 + ((int) badge.type)).ToString();
		}
	}
}
