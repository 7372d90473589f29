/*
 * A progress transaction that copies a league entry's points into the competition progress of the
 * matching timed event entry.
 */
using fenlevio.application;

using UnityEngine;
using Alsanor.Leagues;


namespace fenlevio.application {
	public class UpdateTimedEventCompetitionProgressFromLeagueEntryTransaction :  BaseProgressTransaction {

		private readonly CompetitionTimedEvent _timedEvent;
		private readonly LeagueEntry _leagueEntry;

		public UpdateTimedEventCompetitionProgressFromLeagueEntryTransaction(CompetitionTimedEvent timedEvent, LeagueEntry leagueEntry) {
			_timedEvent = timedEvent;
			_leagueEntry = leagueEntry;
		}

		override public void Execute(UserProgress progress) {

			var eventEntry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
			var competitionProgress = eventEntry.competitionProgress;

			// Plain assignment: the amount follows the league points even when they are lower than
			// the stored value; the last-seen and last-synced amounts are left untouched.
			competitionProgress.competitionResourceAmount = _leagueEntry.points;
		}
	}

}
