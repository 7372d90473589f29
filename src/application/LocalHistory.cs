/*
 * Keeps per-device player history in one object that LocalHistory lazily parses from a PlayerPrefs
 * JSON string. The history covers sessions, crashes, rate prompts, Facebook bonus prompts,
 * notification times, pending gift link results and new-hat marks. Callers change
 * LocalHistory.Instance through its event methods and must call Save to persist the changes.
 * Timestamps come from an injected date-time service in UTC; if none is set, GetNow logs a warning
 * and uses system UTC. OnStartSession also moves past-due scheduled notifications into the fired
 * list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using fenlevio.city;
using Alsanor.LitJSON;

namespace fenlevio.application
{
	[Serializable]
	public class LocalHistorySerialized
	{
		/// <summary>
		/// Sentinel values that mean "never set". Comparisons against them decide first-run and
		/// never-shown cases.
		/// </summary>
		public class Constants
		{
			public const string INVALID_VERSION = "0.0.0";
			public static readonly DateTime INVALID_TIMESTAMP = DateTime.MinValue;
		}

		
		public class RateMeHistory
		{
			public bool didNotLikeCurrentVersion;
			public bool neverShowAgain;
			public bool forceTrigger;
			
			public DateTime lastShowedAt = Constants.INVALID_TIMESTAMP;
			public string versionWhereLastShowed = Constants.INVALID_VERSION;
		}

		public class FacebookConnectionBonusHistory
		{
			public int showCount;
			public DateTime lastShowedAt = Constants.INVALID_TIMESTAMP;
			public NodePath lastShowedOnNode;
		}

		public class NotificationHistory
		{
			/// <summary>
			/// Keys are NotificationReason names. Ordinal comparison keeps lookups exact and
			/// independent of culture.
			/// </summary>
			public Dictionary<string, DateTime> lastFiredAt = new Dictionary<string, DateTime>(StringComparer.Ordinal);
			public Dictionary<string, DateTime> nextScheduledAt = new Dictionary<string, DateTime>(StringComparer.Ordinal);
		}

		public class GiftLinkStorage
		{
			/// <summary>
			/// Gift link outcomes waiting to be applied or shown. Both lists are checked and
			/// cleared together by the methods below.
			/// </summary>
			public List<GiftLinkPayload> toBeAppliedRewards = new List<GiftLinkPayload>();
			public List<GiftLinkProcess.ErrorType> toBeShownErrors = new List<GiftLinkProcess.ErrorType>();
		}

		public string firstInstalledVersion = Constants.INVALID_VERSION;
		public int sessionCount;
		public int roundsInCurrentSession;
		
		/// <summary>
		/// -1 means no crash has been recorded, and it stays -1 across sessions. Counting starts
		/// only after OnCrash sets it to 0.
		/// </summary>
		public int sessionsSinceLastCrash = -1;
		
		public int lastPlayedLevelId = -1;
		public string previousRoundId = null;

		public bool hasSeenIntroComic = true;
		public bool isInSafeModeAfterError;
		public bool wasFirstLoginRejected;

		public RateMeHistory rateMe = new RateMeHistory();
		public FacebookConnectionBonusHistory facebookHistory = new FacebookConnectionBonusHistory();
		public NotificationHistory notifications = new NotificationHistory();
		public GiftLinkStorage giftLinkResults = new GiftLinkStorage();

		public float amountOfSpentDollars;
		
		public bool hasShownNewSanFranciscoArt;

		public List<string> newlyUnlockedHats = new List<string>();

		public float averageCityLoadingScreenTime;
		public bool hasEnoughTimeToReadLoadingScreenHints;

		/// <summary>
		/// Must be supplied through SetDateTimeService after loading; otherwise every timestamp
		/// falls back to system UTC.
		/// </summary>
		private IDateTimeService _dateTimeService;

		public void SetDateTimeService(IDateTimeService dateTimeService)
		{
			_dateTimeService = dateTimeService;
		}

		private DateTime GetNow()
		{
			if (_dateTimeService == null)
			{
				SBDebug.LogWarning("_dateTimeService is null, using System.DateTime");
				return DateTime.UtcNow;
			}

			return _dateTimeService.Now(DateTimeType.Utc);
		}
		
		public void OnStartSession()
		{
			// Filled only once: on the first session, or after CI_Reset has restored the sentinel.
			if (firstInstalledVersion == Constants.INVALID_VERSION)
			{
				firstInstalledVersion = Versioning.Version.Load().ToString();
			}
			sessionCount++;

			// For example, after OnCrash the value is 0, and the following sessions make it 1, 2
			// and so on.
			if (sessionsSinceLastCrash >= 0)
			{
				sessionsSinceLastCrash++;
			}
			
			roundsInCurrentSession = 0;

			// Runs after the counters so that each session start reconciles notifications
			// scheduled in earlier sessions.
			CheckIfNotificationsWereFired();
		}

		public void OnStartRound(int levelId)
		{
			lastPlayedLevelId = levelId;
			++roundsInCurrentSession;
		}

		public void OnCrash()
		{
			sessionsSinceLastCrash = 0;
		}

		/// <summary>
		/// True only if a prompt was shown before, on a lower version. For example, last shown on
		/// 1.2.0 and now running 1.3.0 gives true; never shown gives false.
		/// </summary>
		public bool ShouldRateMeBeConsideredUpdate()
		{
			bool isUpdate = false;

			var currentVersion = Versioning.Version.Load();
			var lastShownForVersion = rateMe.versionWhereLastShowed;
			if (lastShownForVersion != Constants.INVALID_VERSION)
			{
				var lastShownFor = Versioning.Version.GetVersionFromString(lastShownForVersion);
				isUpdate = lastShownFor.IsLowerThan(currentVersion);
			}

			return isUpdate;
		}

		public void OnShowRateMe()
		{
			rateMe.forceTrigger = false;
			
			var currentVersion = Versioning.Version.Load();
			// Must run before versionWhereLastShowed is overwritten below; otherwise the
			// comparison would be made against the current version.
			var isUpdate = ShouldRateMeBeConsideredUpdate();
			if (isUpdate)
			{
				// A newer version clears a dislike that was recorded for an older one.
				rateMe.didNotLikeCurrentVersion = false;
			}

			rateMe.lastShowedAt = GetNow();
			rateMe.versionWhereLastShowed = currentVersion.ToString();
		}

		public void OnShowFacebookConnectionBonus(NodePath shownOnNode)
		{
			facebookHistory.lastShowedAt = GetNow();
			++facebookHistory.showCount;
			facebookHistory.lastShowedOnNode = shownOnNode;
		}

		public void OnForceTriggerRateScreen()
		{
			rateMe.forceTrigger = true;
		}

		public void AddAmountOfDollarsSpent(float amount)
		{
			amountOfSpentDollars += amount;
		}

		public bool HaveGiftLinkRewardsOrErrorsToShow()
		{
			return giftLinkResults.toBeAppliedRewards.Count + giftLinkResults.toBeShownErrors.Count > 0;
		}

		public void ClearGiftLinkRewardsAndErrors()
		{
			giftLinkResults.toBeAppliedRewards.Clear();
			giftLinkResults.toBeShownErrors.Clear();
		}

		/// <summary>
		/// Treats any scheduled time already in the past as fired. For example, an entry scheduled
		/// at 10:00 UTC and checked at 10:05 UTC is copied to lastFiredAt and dropped from
		/// nextScheduledAt. Keys are collected first because a Dictionary cannot be modified while
		/// it is being enumerated.
		/// </summary>
		private void CheckIfNotificationsWereFired()
		{
			var toBeRemoved = new List<string>();
			var now = GetNow();
			foreach (var scheduled in notifications.nextScheduledAt)
			{
				if (scheduled.Value < now)
				{
					notifications.lastFiredAt[scheduled.Key] = scheduled.Value;
					toBeRemoved.Add(scheduled.Key);
				}
			}

			foreach (var key in toBeRemoved)
			{
				notifications.nextScheduledAt.Remove(key);
			}
		}

		public void OnScheduleNotification(NotificationReason reason, TimeSpan delay)
		{
			var now = GetNow();
			// Scheduling the same reason again overwrites the earlier time.
			notifications.nextScheduledAt[reason.ToString()] = now.Add(delay);
		}

		public DateTime GetNotificationFiredTimeStamp(NotificationReason reason)
		{
			var reasonString = reason.ToString();
			if (notifications.lastFiredAt.ContainsKey(reasonString))
			{
				return notifications.lastFiredAt[reasonString];
			}
			// A reason that has never fired returns DateTime.MinValue.
			return Constants.INVALID_TIMESTAMP;
		}

		public void MarkHatNew(string id)
		{
			// Ignores null or empty ids and duplicates, so each hat id appears at most once.
			if (!string.IsNullOrEmpty(id) && !newlyUnlockedHats.Contains(id))
			{
				newlyUnlockedHats.Add(id);
			}
		}

		public bool IsHatNewlyUnlocked(string id)
		{
			return !string.IsNullOrEmpty(id) && newlyUnlockedHats.Contains(id);
		}

		public void MarkHatSeen(string id)
		{
			if (!string.IsNullOrEmpty(id))
			{
				newlyUnlockedHats.RemoveAll(x => x == id);
			}
		}

		public bool IsAnyHatNewlyUnlocked()
		{
			return newlyUnlockedHats.Count > 0;
		}

		public void ClearAllNewHatMarks()
		{
			newlyUnlockedHats.Clear();
		}
	}

	/// <summary>
	/// Static holder that loads the history on first access and keeps it in memory until Save
	/// writes it back. No locking is done.
	/// </summary>
	public class LocalHistory
	{
		private const string PLAYER_PREFS_LOCAL_HISTORY = "PLAYER_PREFS_LOCAL_HISTORY";

		private static LocalHistorySerialized _instance;

		public static LocalHistorySerialized Instance
		{
			get
			{
				if (_instance == null)
				{
					var localHistorySerialized = PlayerPrefs.GetString(PLAYER_PREFS_LOCAL_HISTORY);
					// A null parse result falls back to a fresh instance with default values.
					_instance = JsonMapper.ToObject<LocalHistorySerialized>(localHistorySerialized);
					if (_instance == null)
					{
						_instance = new LocalHistorySerialized();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Serializes the whole instance to JSON and asks PlayerPrefs to write to disk right away.
		/// </summary>
		public static void Save()
		{
			if (_instance != null)
			{
				var serialized = JsonMapper.ToJson(_instance);
				PlayerPrefs.SetString(PLAYER_PREFS_LOCAL_HISTORY, serialized);
				PlayerPrefs.Save();
			}
			else
			{
				SBDebug.LogError("Trying to write null LocalHistory");
			}
		}

		/// <summary>
		/// Calls to this method are compiled in only when SPIRIT_BUBBLES_CI is defined.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		public static void CI_Reset()
		{
			// Replaces every field, including version and session counters, with defaults, then
			// persists the result.
			_instance = new LocalHistorySerialized();
			Save();
		}

		/// <summary>
		/// Unlike CI_Reset, this resets only progress-related fields and leaves session, crash,
		/// spending and prompt history in place.
		/// </summary>
		public static void ResetLocalHistoryProgress()
		{
			Instance.hasShownNewSanFranciscoArt = true;
			Instance.hasSeenIntroComic = false;
			Instance.lastPlayedLevelId = -1;
			Instance.previousRoundId = null;
			Instance.ClearAllNewHatMarks();
			Save();
		}
	}
}
