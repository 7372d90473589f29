using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

using UnityEngine;


namespace fenlevio.application {
	[Serializable]
	public class SingleQuestProgress {

		public Quest quest;
		public int lastSeenAmount;
		public int currentAmount;
		public QuestDifficulty difficulty;
		public int roundsPlayed;
		public DateTime startTime;
		public int startedInCity;
		public List<RewardItemConfig> rewards;
	}

	/// <summary>
	/// This class holds information on the progress the user has on the quest system.
	/// It will be serialized to/deserialized from the usual save file.
	/// </summary>
	[Serializable]
	public class QuestProgress : IQuestProgressReadonly {
		public Dictionary<string, SingleQuestProgress> currentQuests = new Dictionary<string, SingleQuestProgress>();
		public bool hasSeenFirstQuestInfoAutoOpen = false;
		public int currentAmountForJackpot;		//The accumulated amount of all quests until the last jackpot reward was collected.
		public string currentJackpotId;			//Id of the jackpot. We save it and set it only on first game played.
		public int daysPlayedForCurrentJackpot;
		public DateTime lastTimeProgressWasMade;	//Date of the last time the user went into the game.
		public DateTime lastSeenQuestsDialog;		//We save the date daily when seeing a quests dialog.

		#region FriendlyMergeSupport
		/// <summary>
		/// Jackpot id and days played are taken together from one side so they stay consistent. The
		/// other fields take the larger amount, the later date or an OR.
		/// </summary>
		public static QuestProgress Merge(QuestProgress localProgress, QuestProgress remoteProgress) {

			//We keep the progress with the most progress on current jackpot quests
			bool hasOngoingLocalJackpot = !string.IsNullOrEmpty(localProgress.currentJackpotId) && localProgress.currentQuests.Count > 0;
			bool hasOngoingRemoteJackpot = !string.IsNullOrEmpty(remoteProgress.currentJackpotId) && remoteProgress.currentQuests.Count > 0;

			// Ties favour local: local 40 and remote 40 keep local.
			bool takeLocalQuestProgress = localProgress.currentAmountForJackpot >= remoteProgress.currentAmountForJackpot;

			// A side without a jackpot id or without quests cannot win. If neither side has one,
			// the remote check below runs last and local is taken.
			if (!hasOngoingLocalJackpot)
				takeLocalQuestProgress = false;

			if (!hasOngoingRemoteJackpot)
				takeLocalQuestProgress = true;

			QuestProgress mergedProgress = new QuestProgress ();
			// Quests from both sides are combined per difficulty key. Where both hold the same
			// key, SingleQuestProgressMerge picks one entry.
			mergedProgress.currentQuests = CollectionsMergeHelper.MergeWithoutConflictHandling(localProgress.currentQuests, remoteProgress.currentQuests, SingleQuestProgressMerge);
			mergedProgress.hasSeenFirstQuestInfoAutoOpen = localProgress.hasSeenFirstQuestInfoAutoOpen || remoteProgress.hasSeenFirstQuestInfoAutoOpen;
			// The jackpot amount is the larger of both sides, even when the jackpot id comes from
			// the other side.
			mergedProgress.currentAmountForJackpot = Mathf.Max (localProgress.currentAmountForJackpot, remoteProgress.currentAmountForJackpot);
			mergedProgress.lastTimeProgressWasMade = (localProgress.lastTimeProgressWasMade > remoteProgress.lastTimeProgressWasMade) ? localProgress.lastTimeProgressWasMade : remoteProgress.lastTimeProgressWasMade;
			mergedProgress.lastSeenQuestsDialog = (localProgress.lastSeenQuestsDialog > remoteProgress.lastSeenQuestsDialog) ? localProgress.lastSeenQuestsDialog : remoteProgress.lastSeenQuestsDialog;
			mergedProgress.currentJackpotId = takeLocalQuestProgress ? localProgress.currentJackpotId : remoteProgress.currentJackpotId;
			mergedProgress.daysPlayedForCurrentJackpot = takeLocalQuestProgress ? localProgress.daysPlayedForCurrentJackpot : remoteProgress.daysPlayedForCurrentJackpot;

			return mergedProgress;
		}

		/// <summary>
		/// Merges two quest progresses. Basically it takes the one with the most progress.
		/// <param name="progress1">The left hand operand</param>
		/// <param name="progress2">The right hand operand</param>
		/// <returns>The most progressed quest progress</returns></summary>
		private static SingleQuestProgress SingleQuestProgressMerge(SingleQuestProgress progress1, SingleQuestProgress progress2) {

			//We keep the progress with the most related to our goal.
			if (progress1.quest.questId == progress2.quest.questId) {
				// For the same quest the completed fraction is compared, not the raw amount. 3 of
				// 10 (0.3) beats 5 of 20 (0.25). Equal fractions pick progress2.
				float progressForQuest1 = (float)progress1.currentAmount / (float)progress1.quest.neededAmountX;
				float progressForQuest2 = (float)progress2.currentAmount / (float)progress2.quest.neededAmountX;

				return (progressForQuest1 > progressForQuest2) ? progress1 : progress2;
			} 

			// For different quests the one started later wins; equal start times pick progress2.
			return (progress1.startTime > progress2.startTime) ? progress1 : progress2;
		}
		#endregion

		#region QuestProgressReadonlyImplementation
		public IReadOnlyDictionary<QuestDifficulty, SingleQuestProgress> GetCurrentQuests() {
			var questsByDifficulty = new Dictionary<QuestDifficulty, SingleQuestProgress> ();
			foreach (var pair in this.currentQuests) {
				// Keys are stored as difficulty names and parsed back into the enum here.
				QuestDifficulty difficulty = EnumUtils.GetEnum<QuestDifficulty> (pair.Key);
				questsByDifficulty [difficulty] = pair.Value;
			}

			return questsByDifficulty.ToImmutableDictionary();
		}

		public SingleQuestProgress GetCurrentQuest(QuestDifficulty difficulty) {
			SingleQuestProgress quest;
			// Keys are the enum name. On a miss, quest keeps its default of null, which is
			// returned.
			if (this.currentQuests.TryGetValue (difficulty.ToString (), out quest))
				return quest;

			return quest;
		}

		public bool HasSeenFirstQuestInfoAutoOpen() {
			return this.hasSeenFirstQuestInfoAutoOpen;
		}

		public int GetCurrentAmountForJackpot() {
			return this.currentAmountForJackpot;
		}

		public string GetCurrentJackpotId() {
			return this.currentJackpotId;
		}

		public int GetDaysPlayedForCurrentJackpot() {
			return this.daysPlayedForCurrentJackpot;
		}

		public DateTime GetLastSeenQuestsDialog() {
			return this.lastSeenQuestsDialog;
		}

		#endregion
	}
}
