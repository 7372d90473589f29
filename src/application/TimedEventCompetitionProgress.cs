/*
 * Stores a player's standing in a competition timed event: current, last-seen and last-synced
 * resource amounts, the last synced rank, and three reward or tournament flags. Getters expose
 * these through the read-only interface, while the transactions elsewhere in the document write
 * the fields directly. Merge reconciles a local and a remote copy field by field, treating a
 * missing side as default values.
 */
using System;


namespace fenlevio.application {
	[Serializable]
	public class TimedEventCompetitionProgress : ITimedEventCompetitionProgressReadonly {
		public int competitionResourceAmount;
		public int lastSeenCompetitionResourceAmount;
		public int lastSyncedCompetitionResourceAmount;
		/// <summary>
		/// Starts at int.MaxValue so that Math.Min in Merge picks any real synced rank over an
		/// unset one.
		/// </summary>
		public int lastSyncedCompetitionRank = int.MaxValue;
		public bool hasClaimedQualificationReward;
		public bool isCommittedToEnterTournament;
		public bool isAllowedToClaimTournamentReward;

		public TimedEventCompetitionProgress () {}

		public int GetCompetitionResourceAmount() {
			return competitionResourceAmount;
		}

		public int GetLastSeenCompetitionResourceAmount() {
			return lastSeenCompetitionResourceAmount;
		}

		public int GetLastSyncedCompetitionResourceAmount ()
		{
			return lastSyncedCompetitionResourceAmount;
		}

		public int GetLastSyncedCompetitionRank ()
		{
			return lastSyncedCompetitionRank;
		}

		public bool HasClaimedQualificationReward() {
			return hasClaimedQualificationReward;
		}

		public bool IsCommittedToEnterTournament() {
			return isCommittedToEnterTournament;
		}

		public bool IsAllowedToClaimTournamentReward() {
			return isAllowedToClaimTournamentReward;
		}

		public static TimedEventCompetitionProgress Merge(TimedEventCompetitionProgress localProgress, TimedEventCompetitionProgress remoteProgress) {

			// Only both-null yields null; with one side null, that side contributes the defaults
			// below.
			if (localProgress == null && remoteProgress == null) {
				return null;
			}

			var mergedProgress = new TimedEventCompetitionProgress();

			// Defaults are chosen so a null side never wins: zero amounts under Math.Max, false
			// flags under OR, and int.MaxValue under Math.Min. Example: local null, remote amount
			// 40 and rank 7 merges to amount 40 and rank 7.
			var competitionResourceAmountLocal = 0;
			var lastSeenCompetitionResourceAmountLocal = 0;
			var lastSyncedCompetitionResourceAmountLocal = 0;
			var hasClaimedQualificationRewardLocal = false;
			var isCommittedToEnterTournamentLocal = false;
			var isAllowedToClaimTournamentRewardLocal = false;
			var lastSyncedCompetitionRankLocal = int.MaxValue;

			var competitionResourceAmountRemote = 0;
			var lastSeenCompetitionResourceAmountRemote = 0;
			var lastSyncedCompetitionResourceAmountRemote = 0;
			var hasClaimedQualificationRewardRemote = false;
			var isCommittedToEnterTournamentRemote = false;
			var isAllowedToClaimTournamentRewardRemote = false;
			var lastSyncedCompetitionRankRemote = int.MaxValue;




			if (localProgress != null) {
				competitionResourceAmountLocal = localProgress.competitionResourceAmount;
				lastSeenCompetitionResourceAmountLocal = localProgress.lastSeenCompetitionResourceAmount;
				lastSyncedCompetitionResourceAmountLocal = localProgress.lastSyncedCompetitionResourceAmount;
				hasClaimedQualificationRewardLocal = localProgress.hasClaimedQualificationReward;
				isCommittedToEnterTournamentLocal = localProgress.isCommittedToEnterTournament;
				isAllowedToClaimTournamentRewardLocal = localProgress.isAllowedToClaimTournamentReward;
				lastSyncedCompetitionRankLocal = localProgress.lastSyncedCompetitionRank;
			}
			if (remoteProgress != null) {
				competitionResourceAmountRemote = remoteProgress.competitionResourceAmount;
				lastSeenCompetitionResourceAmountRemote = remoteProgress.lastSeenCompetitionResourceAmount;
				lastSyncedCompetitionResourceAmountRemote = remoteProgress.lastSyncedCompetitionResourceAmount;
				hasClaimedQualificationRewardRemote = remoteProgress.hasClaimedQualificationReward;
				isCommittedToEnterTournamentRemote = remoteProgress.isCommittedToEnterTournament;
				isAllowedToClaimTournamentRewardRemote = remoteProgress.isAllowedToClaimTournamentReward;
				lastSyncedCompetitionRankRemote = remoteProgress.lastSyncedCompetitionRank;
			}

			// Amounts never shrink when merging: each takes the larger side, e.g. local 120 and
			// remote 95 merge to 120.
			mergedProgress.competitionResourceAmount = Math.Max (competitionResourceAmountLocal, competitionResourceAmountRemote);
			mergedProgress.lastSeenCompetitionResourceAmount = Math.Max (lastSeenCompetitionResourceAmountLocal, lastSeenCompetitionResourceAmountRemote);
			mergedProgress.lastSyncedCompetitionResourceAmount = Math.Max (lastSyncedCompetitionResourceAmountLocal, lastSyncedCompetitionResourceAmountRemote);
			// Claimed and committed flags are ORed, so once true on either device they stay true.
			mergedProgress.hasClaimedQualificationReward = (hasClaimedQualificationRewardLocal ? true : hasClaimedQualificationRewardRemote);
			mergedProgress.isCommittedToEnterTournament = (isCommittedToEnterTournamentLocal ? true : isCommittedToEnterTournamentRemote);
			// This flag is ANDed, unlike the others: both sides must allow the claim, and a null
			// side counts as false, so a single existing copy yields false.
			mergedProgress.isAllowedToClaimTournamentReward = isAllowedToClaimTournamentRewardLocal && isAllowedToClaimTournamentRewardRemote;
			// The smaller rank value wins; e.g. local 12 and remote 5 give 5.
			mergedProgress.lastSyncedCompetitionRank = Math.Min (lastSyncedCompetitionRankLocal, lastSyncedCompetitionRankRemote);

			return mergedProgress;
		}
	}
}
