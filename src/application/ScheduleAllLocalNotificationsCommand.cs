/*
 * Schedules the player's local notifications: lives refilled, factories full, daily challenge
 * start and end, and three retention reminders. Execute checks the config, the feature flag and
 * the user data, and caches emoji support. It then runs each scheduler whose reason the user has
 * not opted out of; retention reminders skip the opt-out check. Each scheduler works out a delay
 * from the current UTC time, often moved into a configured morning or evening window, and picks a
 * random localized body. Delays go through ScheduleNotification, or through the throttled variant,
 * which also records the reason in LocalHistory.
 */
using System;
using System.Diagnostics;

namespace fenlevio.application
{
    public class ScheduleAllLocalNotificationsCommand : foundation.BaseCommand
    {
        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IUserSettingsService _userSettingsService;

        [Inject]
        protected ILocalNotificationServiceEngine _localNotificationServiceEngine;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected IDateTimeService _dateTimeService;

        /// <summary>
        /// Set at the start of each Execute before any scheduler runs; every body picker reads it
        /// to choose between the emoji and plain key lists.
        /// </summary>
        private bool _areEmojiSupported;

        /// <summary>
        /// Localization key pools: RandomNotificationBody picks one entry uniformly, so adding a
        /// key adds a variant. Each list needs at least one entry, because an empty list makes the
        /// index lookup throw.
        /// </summary>
        private readonly string[] LIVES_FILLED_TEXT_WITH_EMOJI = 
        {
            LocaKeys.NOTIFICATIONS_lives_filled_body_1,
            LocaKeys.NOTIFICATIONS_lives_filled_body_2,
            LocaKeys.NOTIFICATIONS_lives_filled_body_3,
            LocaKeys.NOTIFICATIONS_lives_filled_body_4,
            LocaKeys.NOTIFICATIONS_lives_filled_body_5,
            LocaKeys.NOTIFICATIONS_lives_filled_body_6,
            LocaKeys.NOTIFICATIONS_lives_filled_body_7
        };

        private readonly string[] LIVES_FILLED_TEXT_NO_EMOJI = 
        {
            LocaKeys.NOTIFICATIONS_lives_filled_body_no_emoji_1
        };

        private readonly string[] FACTORIES_FULL_TEXT_WITH_EMOJI =
        {
            LocaKeys.NOTIFICATIONS_factories_full_body_1,
            LocaKeys.NOTIFICATIONS_factories_full_body_2,
            LocaKeys.NOTIFICATIONS_factories_full_body_3,
            LocaKeys.NOTIFICATIONS_factories_full_body_4,
            LocaKeys.NOTIFICATIONS_factories_full_body_5,
            LocaKeys.NOTIFICATIONS_factories_full_body_6,
            LocaKeys.NOTIFICATIONS_factories_full_body_7
        };

        private readonly string[] FACTORIES_FULL_TEXT_NO_EMOJI =
        {
        	LocaKeys.NOTIFICATIONS_factories_full_body_no_emoji_1_new
        };

        private readonly string[] RETENTION_TEXT_WITH_EMOJI =
        {
            LocaKeys.NOTIFICATIONS_retention_message_body_1,
            LocaKeys.NOTIFICATIONS_retention_message_body_2,
            LocaKeys.NOTIFICATIONS_retention_message_body_3,
            LocaKeys.NOTIFICATIONS_retention_message_body_4,
            LocaKeys.NOTIFICATIONS_retention_message_body_5,
            LocaKeys.NOTIFICATIONS_retention_message_body_6,
            LocaKeys.NOTIFICATIONS_retention_message_body_7
        };

        private readonly string[] RETENTION_TEXT_NO_EMOJI =
        {
            LocaKeys.NOTIFICATIONS_retention_message_body_no_emoji_1,
            LocaKeys.NOTIFICATIONS_retention_message_body_no_emoji_2,
            LocaKeys.NOTIFICATIONS_retention_message_body_no_emoji_3
        };

        private readonly string[] DAILY_CHALLENGE_START_TEXT_WITH_EMOJI =
        {
            LocaKeys.NOTIFICATIONS_daily_challenge_body_1,
            LocaKeys.NOTIFICATIONS_daily_challenge_body_2,
            LocaKeys.NOTIFICATIONS_daily_challenge_body_3,
            LocaKeys.NOTIFICATIONS_daily_challenge_body_4,
            LocaKeys.NOTIFICATIONS_daily_challenge_body_5,
            LocaKeys.NOTIFICATIONS_daily_challenge_body_6,
            LocaKeys.NOTIFICATIONS_daily_challenge_body_7
        };

        private readonly string[] DAILY_CHALLENGE_START_TEXT_NO_EMOJI =
        {
            LocaKeys.NOTIFICATIONS_daily_challenge_body_no_emoji_1
        };

        public ScheduleAllLocalNotificationsCommand()
        {
        }

        public void Execute()
        {
            // Each guard returns without a log, so nothing is scheduled until the config is set
            // up, the flag is on and both user data models exist.
            if ( !_configService.IsSetup() ) return;

            if ( !_featureFlags.localNotifications ) return;

            IUserInventoryReadonly inventory  = _userDataModel.GetInventory();
            if ( inventory == null ) return;

            IUserProgressReadonly  userProgress = _userDataModel.GetProgress();
            if ( userProgress == null ) return;

            SBDebug.AddBreadcrumb( "Scheduling notifications");
            // A single try covers all schedulers, so an exception in any of them skips the ones
            // after it and is only logged.
            try
            {
                _areEmojiSupported = AndroidNotificationHelper.AreEmojiSupported();

                if ( !_userSettingsService.GetNotificationOptOutFor( NotificationReason.LivesRefilled ) )
                {
                    ScheduleLivesRefilledNotification();
                }

                if ( !_userSettingsService.GetNotificationOptOutFor( NotificationReason.FactoriesFull ) )
                {
                    ScheduleFactoriesFullNotification();
                }
                
                if ( !_userSettingsService.GetNotificationOptOutFor( NotificationReason.DailyChallenge ) )
                {
                    ScheduleDailyChallengeNotifications();
                }
                
                ScheduleRetentionNotifications();
            }
            catch( Exception exception )
            {
                SBDebug.LogError( exception, "Error in ScheduleAllLocalNotificationsCommand" );
            }
        }

        private void ScheduleLivesRefilledNotification()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            // When lives are already full this returns now itself. The zero delay passes the sign
            // check below but is then dropped by the minimum-delay check, as long as that setting
            // is positive.
            DateTime livesFullTime = _commandFactory
                .Get<CalculateLivesRefilledTimeCommand>()
				.Execute( now );

            TimeSpan timeToGo = livesFullTime.Subtract( now );
            // Returning here for a past time avoids the error that ScheduleThrottledNotification
            // logs for negative delays.
            if ( timeToGo.TotalSeconds < 0 ) return;

            ScheduleThrottledNotification(
                NotificationReason.LivesRefilled,
                RandomNotificationBody( !_areEmojiSupported ? LIVES_FILLED_TEXT_NO_EMOJI : LIVES_FILLED_TEXT_WITH_EMOJI ),
                timeToGo
            );
        }

        private void ScheduleFactoriesFullNotification()
        {
            // The target is computed before now is read; a city with no factories yields
            // DateTime.MinValue, which the negative check below discards.
            DateTime factoriesFullTime = _commandFactory
                .Get<CalculateFactoriesFilledTimeCommand>()
                .Execute();

            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            TimeSpan timeToGo = factoriesFullTime.Subtract( now );
            if ( timeToGo.TotalSeconds < 0 ) return;

            ScheduleThrottledNotification(
                NotificationReason.FactoriesFull,
                RandomNotificationBody( !_areEmojiSupported ? FACTORIES_FULL_TEXT_NO_EMOJI : FACTORIES_FULL_TEXT_WITH_EMOJI ),
                timeToGo
            );
        }

        /// <summary>
        /// Each reminder makes its own unthrottled ScheduleNotification call, so a failure to place
        /// one does not stop the others.
        /// </summary>
        private void ScheduleRetentionNotifications() 
        {
            ScheduleFirstRetentionNotification();
            ScheduleSecondRetentionNotification();
            ScheduleThirdRetentionNotification();
        }

        /// <summary>
        /// Once the daily challenge is unlocked, this reminder uses
        /// retentionWithDailyChallengeAfterDays instead of retentionAfterDays, and the target is
        /// moved into the evening window before the past-time check.
        /// </summary>
        private void ScheduleFirstRetentionNotification()
        {
            bool userHasDailyChallengeUnlocked = _userDataModel
                .GetProgress()
                .IsFeatureUnlocked( UnlockableFeatures.DAILY_CHALLENGE );

            NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            TimeSpan expectedTimeSpan = TimeSpan.FromDays( notificationsConfig.retentionAfterDays );
            if ( userHasDailyChallengeUnlocked )
            {
                expectedTimeSpan = TimeSpan.FromDays( notificationsConfig.retentionWithDailyChallengeAfterDays );
            }

            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            DateTime expectedDateTime = now.Add( expectedTimeSpan );
            DateTime idealDateTime = MoveToTheEvening( expectedDateTime );
            // MoveToWindow can move a time earlier. For example, with a zero-day offset and an
            // evening window of 18 to 21, a target at 23:00 local is moved to between 18:00 and
            // 20:00 of the same day, which is before now.
            if ( idealDateTime < now )
            {
                SBDebug.LogWarning( "Retention notification would be in the past", null );
                return;
            }

            ScheduleRandomRetentionNotification( idealDateTime );
        }

        private void ScheduleSecondRetentionNotification()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc); 
            NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            DateTime notificationDate = MoveToTheEvening( now.Add(TimeSpan.FromDays( notificationsConfig.secondRetentionAfterDays )) );

            // Unlike the first reminder, a past date is skipped here without a warning.
            if ( notificationDate > now )
            {
                ScheduleRandomRetentionNotification( notificationDate );
            }
        }

        private void ScheduleThirdRetentionNotification()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc); 
            NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            DateTime notificationDate = MoveToTheEvening( now.Add(TimeSpan.FromDays( notificationsConfig.thirdRetentionAfterDays )) );

            if ( notificationDate > now )
            {
                ScheduleRandomRetentionNotification( notificationDate );
            }
        }

        private void ScheduleDailyChallengeNotifications()
        {
            bool userHasDailyChallengeUnlocked = _userDataModel
                .GetProgress()
                .IsFeatureUnlocked( UnlockableFeatures.DAILY_CHALLENGE );

            // Both daily challenge notifications need the feature to be unlocked; the opt-out was
            // already checked in Execute.
            if ( !userHasDailyChallengeUnlocked ) return;

            ScheduleDailyChallengeActiveNotification();
            ScheduleDailyChallengeExpiringNotification();
        }

        private void ScheduleDailyChallengeActiveNotification() 
        {
            NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            TimeSpan expectedTimeSpan = TimeSpan.FromHours( notificationsConfig.dailyChallengeActiveAfterHours );
            DateTime expectedDateTime = now.Add( expectedTimeSpan );
            // Example: with dailyChallengeActiveAfterHours of 24 and a morning window of 8 to 11,
            // a target falling at 14:00 local moves back to between 8:00 and 10:00 of that day.
            DateTime idealDateTime = MoveToTheMorning( expectedDateTime );
            TimeSpan timeSpan = idealDateTime.Subtract(now);

            // A past time is dropped here without a log, rather than reaching the error path in
            // ScheduleNotification.
            if (timeSpan.TotalSeconds < 0)
            {
                return;
            }

            ScheduleNotification(
                RandomNotificationBody( !_areEmojiSupported ? DAILY_CHALLENGE_START_TEXT_NO_EMOJI : DAILY_CHALLENGE_START_TEXT_WITH_EMOJI ),
                timeSpan
            );
        }

        private void ScheduleDailyChallengeExpiringNotification()
        {
            NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            IUserInventoryReadonly inventory = _userDataModel.GetInventory();
            if ( inventory == null ) return;

            IDailyChallengeInventoryReadonly dailyChallengeInventory = inventory.GetDailyChallengeInventory();
            // Whether the challenge is active is tested against local time, while the delay below
            // is measured in UTC.
            if (!dailyChallengeInventory.IsActive(_dateTimeService.Now(DateTimeType.Local)))
                return;

            DailyChallengeConfig dailyChallengeConfig = _configService.GetConfig<DailyChallengeConfig>();
            // Example: 5 levels required with 2 nodes remaining gives 3 collected, which must
            // reach dailyChallengeMinItemsForNotification.
            int collectedItems = dailyChallengeConfig.levelsRequired - dailyChallengeInventory.GetRemainingNodes().Count;
            if ( collectedItems < notificationsConfig.dailyChallengeMinItemsForNotification )
            {
                return;
            }

            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            // Now itself is moved into the evening window. Before the window it lands later today,
            // inside it stays unchanged, and after it the time moves earlier and the check below
            // drops it. A zero delay inside the window is left to the minimum-delay check.
            DateTime expectedDateTime = MoveToTheEvening( now );
            TimeSpan timeSpanLeft = expectedDateTime.Subtract( now );

            if ( timeSpanLeft.TotalSeconds < 0)
            {
                return;
            }

            ScheduleThrottledNotification( 
                NotificationReason.DailyChallenge,
                L.Format( LocaKeys.NOTIFICATIONS_daily_challenge_ends_body_no_emoji_1 ),
                timeSpanLeft
            );
        }

        /// <summary>
        /// The delay is measured from a fresh UTC reading; a negative result is logged and dropped
        /// by ScheduleNotification.
        /// </summary>
        private void ScheduleRandomRetentionNotification( DateTime notificationDate ) 
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc); 
            ScheduleNotification( 
                RandomNotificationBody( !_areEmojiSupported ? RETENTION_TEXT_NO_EMOJI : RETENTION_TEXT_WITH_EMOJI ),
                notificationDate.Subtract(now)
            );
        }

        private string RandomNotificationBody( string[] keys )
        {
            // Unity's integer Range excludes the upper bound, so every index from 0 to Length-1
            // can be picked.
            int index = UnityEngine.Random.Range(0, keys.Length);
            return L.Format( keys[ index ] );
        }

        /// <summary>
        /// Calls are removed unless SPIRIT_BUBBLES_CI is defined, which leaves the delay unchanged
        /// and isInstant false. With the debug option on, days become minutes, each hour becomes
        /// ten seconds, each minute one second, plus one second, and the original seconds are
        /// dropped. For example, 1 day 2 h 30 min becomes 1 min 51 s.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_InstantNotificationTime( ref TimeSpan timeSpan, ref bool isInstant )
        {
            isInstant = DebugOptions.Instance.instantNotifications;

            if ( isInstant )
            {
                TimeSpan modified = new TimeSpan( 0, 0, timeSpan.Days, 1 + ( timeSpan.Hours * 10 ) + timeSpan.Minutes );
                timeSpan = modified;
            }
        }

        private void ScheduleNotification( string body, TimeSpan delay )
        {
            if ( delay.TotalSeconds < 0 )
            {
                SBDebug.LogError(
                    "Trying to schedule notification in the past",
                    "Delay (sec): " + delay.TotalSeconds + ", Body: " + body
                );
                return;
            }

            // The instant flag skips the minimum-delay check, so compressed delays of a few
            // seconds still reach the engine.
            bool shouldPushImmediately = false;
            CI_InstantNotificationTime( ref delay, ref shouldPushImmediately );

            if ( !shouldPushImmediately )
            {
                NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();
                TimeSpan minimumDelay = TimeSpan.FromSeconds( notificationsConfig.minimumDelayInSeconds );
                // Delays shorter than minimumDelayInSeconds are dropped without a log.
                if ( delay < minimumDelay )
                {
                    return;
                }
            }

            _localNotificationServiceEngine.ScheduleNotification( body, delay );
        }

        private void ScheduleThrottledNotification( NotificationReason reason, string body, TimeSpan delay )
        {
            if ( delay.TotalSeconds < 0 )
            {
                SBDebug.LogError(
                    "Trying to schedule notification in the past",
                    "Reason: " + reason + " delay (sec): " + delay.TotalSeconds
                );
                return;
            }

            bool shouldPushImmediately = false;
            CI_InstantNotificationTime( ref delay, ref shouldPushImmediately );

            if ( !shouldPushImmediately )
            {
                NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();

                // first check if this notification would be throttled because it is too soon
                TimeSpan throttleDelay = TimeSpan.FromMinutes( notificationsConfig.defaultThrottlingInMinutes );
                DateTime lastFiredAt = LocalHistory.Instance.GetNotificationFiredTimeStamp( reason );
                // INVALID_TIMESTAMP marks a reason with no recorded time, so throttling does not
                // apply to it.
                if ( lastFiredAt != LocalHistorySerialized.Constants.INVALID_TIMESTAMP )
                {
                    DateTime now = _dateTimeService.Now(DateTimeType.Utc);
                    // Skipped when the new fire time falls before the last fire time plus
                    // defaultThrottlingInMinutes. For example, last fired at 10:00 with 120
                    // minutes: a delay landing at 11:30 is dropped, one at 12:30 goes ahead.
                    if ( lastFiredAt.Add(throttleDelay) > now.Add(delay) ) {
                        return;
                    }
                }

                TimeSpan minimumDelay = TimeSpan.FromSeconds( notificationsConfig.minimumDelayInSeconds );
                if ( delay < minimumDelay )
                {
                    return;
                }
            }

            // Only notifications that are actually scheduled are recorded in LocalHistory and
            // saved; dropped ones leave the history unchanged.
            _localNotificationServiceEngine.ScheduleNotification( body, delay );
            LocalHistory.Instance.OnScheduleNotification( reason, delay );
            LocalHistory.Save();
        }

        private DateTime MoveToTheEvening( DateTime dateTime )
        {
            NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            return MoveToWindow( dateTime, notificationsConfig.eveningStartHour, notificationsConfig.eveningEndHour );
        }

        private DateTime MoveToTheMorning( DateTime dateTime )
        {
            NotificationsConfig notificationsConfig = _configService.GetConfig<NotificationsConfig>();
            return MoveToWindow( dateTime, notificationsConfig.morningStartHour, notificationsConfig.morningEndHour );
        }

        /// <summary>
        /// Works in device-local hours and converts back to UTC. A time before startHour or after
        /// endHour is shifted within the same day, while a time inside the window, including one
        /// exactly at endHour, is returned unchanged.
        /// </summary>
        private DateTime MoveToWindow( DateTime dateTime, int startHour, int endHour ) 
        {
            DateTime dt = dateTime.ToLocalTime();
            int hour = dt.Hour;
            // The float Range makes the shift fractional, so the original minutes are kept and
            // offset. For example, 06:15 with a window of 18 to 21 and an idealHour of 19.5 adds
            // 13.5 hours, giving 19:45.
            float idealHour = UnityEngine.Random.Range( startHour, endHour - 1f );

            // before the window
            if (hour < startHour)
            {
                dt = dt.AddHours(idealHour - hour);
            }
            // after the window
            else if (hour > endHour)
            {
                dt = dt.AddHours(idealHour - hour);
            }

            return dt.ToUniversalTime();
        }
    }
}
