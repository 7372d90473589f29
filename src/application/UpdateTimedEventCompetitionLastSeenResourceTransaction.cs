/*
 * A progress transaction that marks the current competition resource amount of one timed event as
 * seen.
 */
using fenlevio.application;

using UnityEngine;


namespace fenlevio.application {
	public class UpdateTimedEventCompetitionLastSeenResourceTransaction :  BaseProgressTransaction {

		private readonly CompetitionTimedEvent _timedEvent;

		public UpdateTimedEventCompetitionLastSeenResourceTransaction(CompetitionTimedEvent timedEvent) {
			_timedEvent = timedEvent;
		}

		override public void Execute(UserProgress progress) {

			var eventEntry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
			var competitionProgress = eventEntry.competitionProgress;

			// Copies current into last-seen, so both are equal until competitionResourceAmount
			// changes again; e.g. 80 current and 50 seen becomes 80 seen.
			competitionProgress.lastSeenCompetitionResourceAmount = competitionProgress.competitionResourceAmount;
		}
	}

}
