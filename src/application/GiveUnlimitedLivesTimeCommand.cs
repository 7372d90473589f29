/*
 * Adds unlimited-lives time to the player's inventory through a transaction built with the
 * date-time service, then sends a tracking event with the granted minutes and the source string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// Extends the unlimited lives time and tracks the granted minutes
	/// </summary>
	public class GiveUnlimitedLivesTimeCommand : foundation.BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected ITrackingService _trackingService;
		[Inject]
		protected IDateTimeService _dateTimeService;

		public GiveUnlimitedLivesTimeCommand()
		{
		}

		public void Execute(TimeSpan time, string source)
		{
			_userDataModel.ModifyInventory(new AddUnlimitedLivesEndTimeTransaction (_dateTimeService, time));

			// Rounds to the nearest whole minute, so 1h30m20s (90.33 minutes) is tracked as 90.
			int minutes = Mathf.RoundToInt((float)time.TotalMinutes);
			Track(minutes, source);
		}

		private void Track(int minutes, string source)
		{
			// The inventory change is made before this event is sent, so tracking reflects time
			// already granted.
			_trackingService.TrackEvent("unlimited_lives", new Dictionary<string, object>(StringComparer.Ordinal) {
				{ "param", minutes },
				{ "st1", source} });
		}
	}
}
