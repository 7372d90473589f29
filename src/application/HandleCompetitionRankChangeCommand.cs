using System.Collections.Generic;
using strange.extensions.injector.api;
using Alsanor.Leagues;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Stores the player's new league rank and sends a social notification to the competitor pushed
    /// out of the top ranks when the player enters them.
    /// </summary>
    public class HandleCompetitionRankChangeCommand : BaseCommand
    {
        [Inject] protected ILeagueService _leagueService;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IDateTimeService _dateTimeService;

        private const int OUT_OF_TEN_NOTIFICATION_LIMIT = 10;
        private const int DEBUG_NOTIFICATION_LIMIT = 3;

        public HandleCompetitionRankChangeCommand()
        {
        }

        public void Execute(CompetitionTimedEvent timedEvent)
        {
            var now = _dateTimeService.Now(DateTimeType.Server);
            // Inactive events are ignored so ranks are not synced after the event ends.
            if (!timedEvent.IsActive(now))
            {
                return;
            }
            
            string eventId = timedEvent.id;
            string sbsUserId = Authentication.GetUserContext().user_id;
            List<LeagueEntry> rankSortedMembers = _leagueService.LeagueDatabase.GetRankSortedMembers(eventId, Authentication.GetUserContext().user_id);

            var playerRankSortedMembersIndex = rankSortedMembers.FindIndex(x => x.sbs_user_id == sbsUserId);
            // One-based rank: list index 0 is rank 1.
            int playerRank = playerRankSortedMembersIndex + 1;
            
            ITimedEventProgressReadonly progress = _userDataModel.GetProgress().GetTimedEventsProgress().GetEntryForEventWithUUID(timedEvent.id);
            ITimedEventCompetitionProgressReadonly competitionProgress = progress.GetCompetitionProgress();

            // Read before the update below, which overwrites it.
            int previousPlayerRank = competitionProgress.GetLastSyncedCompetitionRank();
            
            _userDataModel.ModifyProgress(new UpdateSyncedCompetitionRankTransaction(timedEvent, playerRank));

            int rankLimitForNotification = GetNotificationRankLimit();
            int overAllMembers = rankSortedMembers.Count;
            // Only a move from outside the limit to inside it notifies, and only when there are
            // more members than the limit, so someone was pushed out.
            bool playerHasBeenKnockedOutToTen = (playerRank <= rankLimitForNotification) && (previousPlayerRank > rankLimitForNotification) && (overAllMembers > rankLimitForNotification);
            if (playerHasBeenKnockedOutToTen)
            {
                LeagueEntry player = rankSortedMembers[playerRankSortedMembersIndex];
                // With limit 10, index 10 is the rank 11 member, the one just pushed out of the
                // top ten.
                LeagueEntry outOfTarget = rankSortedMembers[rankLimitForNotification];
                _commandFactory.Get<SendCompetitionKnockOutSocialNotificationCommand>().Execute(outOfTarget.sbs_user_id, player.name);
            }
        }

        /// <summary>
        /// Lowered to 3 only in the debug environment with the debug option on.
        /// </summary>
        private int GetNotificationRankLimit()
        {
            int rankLimitForNotification = OUT_OF_TEN_NOTIFICATION_LIMIT;
            if (SbsEnvironment.CurrentEnvironment == Alsanor.Services.SBS.Environments.Debug && DebugOptions.Instance.reducedLeagueNotificationLimit)
            {
                rankLimitForNotification = DEBUG_NOTIFICATION_LIMIT;
            }

            return rankLimitForNotification;
        }
    }
}
