/*
 * Serializable tunables for scheduling notifications: a minimum delay, default throttling,
 * retention reminders after set numbers of days, daily-challenge triggers, allowed morning and
 * evening hour windows, and the levels beaten before asking for iOS permission.
 */
using System;
using UnityEngine;
using fenlevio;

namespace fenlevio.application
{
	[Serializable]
	public class NotificationsConfig : IConfig
	{
		/// <summary>
		/// Defaults are written as products so the unit reads plainly: 1 * 60 seconds is one
		/// minute, and 24 * 60 minutes below is one day.
		/// </summary>
		public int minimumDelayInSeconds = 1 * 60;

		public int defaultThrottlingInMinutes = 24 * 60;

		public int retentionAfterDays = 3;

		public int retentionWithDailyChallengeAfterDays = 7;

		public int secondRetentionAfterDays = 13;

		public int thirdRetentionAfterDays = 30;

		public int dailyChallengeActiveAfterHours = 48;

		public int dailyChallengeMinItemsForNotification = 4;

		/*
		 * Time windows in which notification can arrive
		 */

		public int morningStartHour = 10;


		public int morningEndHour = 13;


		public int eveningStartHour = 18;


		public int eveningEndHour = 22;

		public int levelsBeatenForIOSPermissionsRequest = 5;
	}
}
