/*
 * Sends quest analytics events through ITrackingService. The one-argument Execute fans out to the
 * two-argument overload once for each current quest. That overload builds a parameter dictionary
 * from the action, the quest's numeric tracking id, its difficulty and rounds, and the shared
 * jackpot progress, then hands it to TrackQuest. The injected user model and tracking service must
 * be set before either Execute runs.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class TrackQuestActionCommand : BaseCommand
	{
		/// <summary>
		/// Each value needs a case in EnumToTrackingConstant, or it is sent with an empty string as
		/// its quest_action.
		/// </summary>
		public enum Action
		{
			OpenQuests,
			FinishQuest,
			SkipQuest,
			AbortQuest,
			PrizeUnlocked,
		}

		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ITrackingService _trackingService;

		public TrackQuestActionCommand()
		{
		}

		/// <summary>
		/// Sends one event per current quest; if no quest is current, nothing is tracked at all.
		/// </summary>
		public void Execute(Action action)
		{
			var progress = _userDataModel.GetProgress();
			var quests = progress.GetQuestProgress();

			var currentQuests = quests.GetCurrentQuests();
			foreach (var singleQuest in currentQuests)
			{
				var singleQuestProgress = singleQuest.Value;
				Execute(action, singleQuestProgress);
			}
		}

		/// <summary>
		/// The jackpot fields come from the shared quest progress rather than from the quest passed
		/// in. When called from the loop above, every event carries the same keys_progress and
		/// days_played, and only the quest fields differ.
		/// </summary>
		public void Execute(Action action, SingleQuestProgress singleQuestProgress)
		{
			var progress = _userDataModel.GetProgress();
			var quests = progress.GetQuestProgress();

			// "quest_type" carries the quest's difficulty and "won_rounds" carries its
			// roundsPlayed counter; these key strings are what the tracking backend receives.
			var parameters = new Dictionary<string, object>()
			{
				{"quest_action", EnumToTrackingConstant(action)},
				{"quest_id", QuestToTrackingId(singleQuestProgress.quest)},
				{"quest_type", singleQuestProgress.difficulty},
				{"won_rounds", singleQuestProgress.roundsPlayed},
				{"keys_progress", quests.GetCurrentAmountForJackpot()},
				{"days_played", quests.GetDaysPlayedForCurrentJackpot()}
			};

			_trackingService.TrackQuest(parameters);
		}

		private string EnumToTrackingConstant(Action action)
		{
			switch (action)
			{
				case Action.OpenQuests: return "open_quests";
				case Action.FinishQuest: return "quest_finished";
				case Action.SkipQuest: return "skip_quest";
				case Action.AbortQuest: return "abort_quest";
				case Action.PrizeUnlocked: return "prize_unlocked";
				// An unknown action is logged, and the event is still sent, with an empty action
				// string.
				default:
					SBDebug.LogWarning("Undefined tracking action for coffee rush: ", action.ToString());
					return string.Empty;
			}
		}

		/// <summary>
		/// Builds the id from a tens digit for the quest type and a units digit for the subtype.
		/// For example, ActivateXPowerUp with Bomb gives 32 and UseXTimesBooster with Any gives 54.
		/// Types without subtypes get a fixed id (11, 71).
		/// </summary>
		private static int QuestToTrackingId(Quest quest)
		{
			QuestType type = quest.GetQuestType();
			switch (type)
			{
				case QuestType.MatchDropXBubblesOfColor:
					// GetSubQuestType<T> reads the quest's stored subtype as the requested enum,
					// so the generic argument must match the outer case's quest type.
					MatchDropBubbleColorSubQuestType colorSubQuestType = quest.GetSubQuestType<MatchDropBubbleColorSubQuestType>();
					switch (colorSubQuestType)
					{
						case MatchDropBubbleColorSubQuestType.Common: return 1;
						case MatchDropBubbleColorSubQuestType.Rare: return 2;
						case MatchDropBubbleColorSubQuestType.Epic: return 3;
						case MatchDropBubbleColorSubQuestType.Any: return 4;
						default:
							SBDebug.LogWarning("Undefined quest tracking id for quest: " + colorSubQuestType, null);
							break;
					}
					// This break leaves the outer switch, so an unmatched subtype is logged and
					// then reaches the final return 0.
					break;
				case QuestType.MakeXPoints:
					return 11;
				case QuestType.BeatXLevelsInTierOrHigher:
					BeatLevelTierSubQuestType levelTier = quest.GetSubQuestType<BeatLevelTierSubQuestType>();
					switch (levelTier)
					{
						case BeatLevelTierSubQuestType.Tier1: return 21;
						case BeatLevelTierSubQuestType.Tier2: return 22;
						case BeatLevelTierSubQuestType.Tier3: return 23;
						default:
							SBDebug.LogWarning("Undefined quest tracking id for quest: " + levelTier, null);
							break;
					}
					break;
				case QuestType.ActivateXPowerUp:
					ActivatePowerUpSubQuestType activatePowerUp = quest.GetSubQuestType<ActivatePowerUpSubQuestType>();
					// Power-up subtypes without a case here go to the default branch and are
					// reported with id 0.
					switch (activatePowerUp)
					{
						case ActivatePowerUpSubQuestType.Firecracker: return 31;
						case ActivatePowerUpSubQuestType.Bomb: return 32;
						case ActivatePowerUpSubQuestType.JumpingBomb: return 33;
						case ActivatePowerUpSubQuestType.FireBomb: return 34;
						case ActivatePowerUpSubQuestType.ColorSplash: return 35;
						case ActivatePowerUpSubQuestType.Arrow: return 36;
						case ActivatePowerUpSubQuestType.Any: return 37;
						default:
							SBDebug.LogWarning("Undefined quest tracking id for quest: " + activatePowerUp, null);
							break;
					}
					break;
				case QuestType.DoXAmountOfObjective:
					ObjectiveSubQuestType objectiveSubQuestType = quest.GetSubQuestType<ObjectiveSubQuestType>();
					switch (objectiveSubQuestType)
					{
						case ObjectiveSubQuestType.Fire: return 41;
						case ObjectiveSubQuestType.Collectibles: return 42;
						case ObjectiveSubQuestType.GoldenHinges: return 43;
						case ObjectiveSubQuestType.PigeonHouse: return 44;
						case ObjectiveSubQuestType.Balloon: return 45;
						default:
							SBDebug.LogWarning("Undefined quest tracking id for quest: " + objectiveSubQuestType, null);
							break;
					}
					break;
				case QuestType.UseXTimesBooster:
					BoostSubQuestType boostSubQuestType = quest.GetSubQuestType<BoostSubQuestType>();
					switch (boostSubQuestType)
					{
						case BoostSubQuestType.Fireball: return 51;
						case BoostSubQuestType.RemoveHinge: return 52;
						case BoostSubQuestType.BombRush: return 53;
						case BoostSubQuestType.Any: return 54;
						default:
							SBDebug.LogWarning("Undefined quest tracking id for quest: " + boostSubQuestType, null);
							break;
					}
					break;
				case QuestType.DoAnAmountOfXCoins:
					CoinsActionSubQuestType coinSubQuestType = quest.GetSubQuestType<CoinsActionSubQuestType>();
					switch (coinSubQuestType)
					{
						case CoinsActionSubQuestType.Earn: return 61;
						case CoinsActionSubQuestType.Spend: return 62;
						default:
							SBDebug.LogWarning("Undefined quest tracking id for quest: " + coinSubQuestType, null);
							break;
					}
					break;
				case QuestType.SpinAnyWheelXAmount:
					return 71;
				case QuestType.DoXTimesCityRelated:
					CityRelatedSubQuestType cityRelatedType = quest.GetSubQuestType<CityRelatedSubQuestType>();
					switch (cityRelatedType)
					{
						case CityRelatedSubQuestType.Beavers: return 81;
						case CityRelatedSubQuestType.Monument: return 82;
						case CityRelatedSubQuestType.Trader: return 83;
						case CityRelatedSubQuestType.Factory: return 84;
						default:
							SBDebug.LogWarning("Undefined quest tracking id for quest: " + cityRelatedType, null);
							break;
					}
					break;
				case QuestType.None:
				default:
					SBDebug.LogWarning("Undefined quest tracking id for quest: " + type, null);
					break;
			}

			// 0 is the id reported for any type or subtype that has no case above.
			return 0;
		}
	}
}
