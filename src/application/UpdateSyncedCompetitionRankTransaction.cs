/*
 * A progress transaction that, when executed against UserProgress, writes a given rank into the
 * competition progress of one timed event's entry.
 */
using fenlevio.application;

using UnityEngine;


namespace fenlevio.application {
	public class UpdateSyncedCompetitionRankTransaction :  BaseProgressTransaction {

		private readonly CompetitionTimedEvent _timedEvent;
		private readonly int _rank;

		public UpdateSyncedCompetitionRankTransaction(CompetitionTimedEvent timedEvent, int rank) {
			_timedEvent = timedEvent;
			_rank = rank;
		}

		override public void Execute(UserProgress progress) {

			var eventEntry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
			var competitionProgress = eventEntry.competitionProgress;

			// Plain assignment: the new rank overwrites any earlier value even if it is higher,
			// unlike the Math.Min used in Merge.
			competitionProgress.lastSyncedCompetitionRank = _rank;
		}
	}

}
