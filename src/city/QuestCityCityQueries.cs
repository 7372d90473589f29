/*
 * Answers city-side quest questions by finding a strategy object for each quest and delegating to
 * it. It also reads user progress and QuestConfig to tell whether quests exist, are unseen, or can
 * be claimed. PostBindings fills the strategy map and must run before any lookup. Keys have the
 * form "QuestType_subType": city-related quests are registered per subtype, and every other type
 * is registered once under an empty subtype, which GetStrategy reaches by fallback.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class QuestCityCityQueries : QuestQueries, IQuestCityQueries
	{
		[Inject] protected CityModel _cityModel;
		[Inject] protected ConfigService _configService;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected FeatureFlags _featureFlags;

		/// <summary>
		/// Empty until PostBindings runs, so earlier lookups find no strategy, and the delegating
		/// methods then log a warning and return false or a default.
		/// </summary>
		private Dictionary<string, QuestStrategyBase> _questTypeStrategies = new Dictionary<string, QuestStrategyBase>();

		public QuestCityCityQueries()
		{
		}

		/// <summary>
		/// A new dictionary is created first, so calling this again rebuilds the map instead of
		/// hitting duplicate-key exceptions from Add; each key must still be unique within one run.
		/// </summary>
		public void PostBindings()
		{
			_questTypeStrategies = new Dictionary<string, QuestStrategyBase>();
			// An empty subtype yields a key such as "MatchDropXBubblesOfColor_", which serves
			// every subtype of that quest type through the fallback in GetStrategy.
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.MatchDropXBubblesOfColor, String.Empty), new MatchDropXBubblesOfColorStrategy(_cityModel));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.MakeXPoints, String.Empty), new AlwaysTrueStrategy(_cityModel, QuestType.MakeXPoints));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.BeatXLevelsInTierOrHigher, String.Empty), new BeatXLevelsInTierOrHigherStrategy(_cityModel));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.ActivateXPowerUp, String.Empty), new ActivateXPowerUpStrategy(_cityModel));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.DoXAmountOfObjective, String.Empty), new DoXAmountOfObjectiveStrategy(_cityModel, _configService));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.UseXTimesBooster, String.Empty), new UseXTimesBoosterStrategy(_cityModel, _userDataModel));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.DoAnAmountOfXCoins, String.Empty), new DoAnAmountOfXCoinsStrategy(_cityModel, _configService, _userDataModel));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.SpinAnyWheelXAmount, String.Empty), new SpinAnyWheelXAmountStrategy(_cityModel, _userDataModel));
			// City-related quests get a separate strategy per subtype, e.g. the key
			// "DoXTimesCityRelated_Beavers".
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.DoXTimesCityRelated, CityRelatedSubQuestType.Beavers.ToString()), new CityRelatedSubQuestBeaversStrategy(_cityModel));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.DoXTimesCityRelated, CityRelatedSubQuestType.Monument.ToString()), new CityRelatedSubQuestMonumentStrategy(_cityModel));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.DoXTimesCityRelated, CityRelatedSubQuestType.Trader.ToString()), new CityRelatedSubQuestTraderStrategy(_cityModel));
			_questTypeStrategies.Add(GetQuestTypeId(QuestType.DoXTimesCityRelated, CityRelatedSubQuestType.Factory.ToString()), new CityRelatedSubQuestFactoryStrategy(_cityModel, _userDataModel));
		}

		/// <summary>
		/// For example, (DoXTimesCityRelated, "Trader") gives "DoXTimesCityRelated_Trader", and
		/// (MakeXPoints, "") gives "MakeXPoints_".
		/// </summary>
		private string GetQuestTypeId(QuestType questType, string subType)
		{
			return questType.ToString() + "_" + subType;
		}

		/// <summary>
		/// Tries the exact key first, then retries once with an empty subtype. The retry's subtype
		/// is empty, so the recursion stops there. For example, (ActivateXPowerUp, "Bomb") misses
		/// and resolves to "ActivateXPowerUp_". DoXTimesCityRelated with an unregistered subtype
		/// returns null, because no "DoXTimesCityRelated_" key exists.
		/// </summary>
		public QuestStrategyBase GetStrategy(QuestType questType, string subType)
		{
			QuestStrategyBase handler = null;
			string questTypeId = GetQuestTypeId(questType, subType);
			_questTypeStrategies.TryGetValue(questTypeId, out handler);
			// fallback: Try to get strategy of quest type without subType
			if (handler == null && !string.IsNullOrEmpty(subType))
			{
				return GetStrategy(questType, string.Empty);
			}

			return handler;
		}

		/// <summary>
		/// If no strategy is found, the quest is treated as not triggerable, after a warning.
		/// </summary>
		public bool CanTrigger(Quest quest)
		{
			QuestType questType = quest.GetQuestType();
			QuestStrategyBase handler = GetStrategy(questType, quest.subQuestType);
			if (handler != null)
			{
				return handler.CanTrigger(quest);
			}
			else
			{
				SBDebug.LogWarning("Unknown quest type: " + questType, null);
				return false;
			}
		}

		public bool IsActiveQuestPlayableInCity(SingleQuestProgress questProgress)
		{
			QuestType questType = questProgress.quest.GetQuestType();
			QuestStrategyBase handler = GetStrategy(questType, questProgress.quest.subQuestType);
			if (handler != null)
			{
				return handler.IsActiveQuestPlayableInCity(questProgress);
			}
			else
			{
				SBDebug.LogWarning("Unknown quest type: " + questType, null);
				return false;
			}
		}

		/// <summary>
		/// Checks quests first; the jackpot is only read when no quest is claimable.
		/// </summary>
		public bool HasClaimableQuestsOrJackpot()
		{
			return HasClaimableQuests() || IsJackpotClaimable();
		}
		public bool IsJackpotClaimable()
		{
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			IQuestProgressReadonly q = progress.GetQuestProgress();
			QuestConfig c = _configService.GetConfig<QuestConfig>();
			// Reaching the configured amount exactly already makes the jackpot claimable.
			return q.GetCurrentAmountForJackpot() >= c.neededAmountForJackpot;
		}

		public bool HasClaimableQuests()
		{
			return GetClaimableQuest() != null;
		}
		/// <summary>
		/// Returns the first current quest, in dictionary enumeration order, whose amount has
		/// reached neededAmountX and whose start time is strictly before the monotonic now. It
		/// returns null when no quest qualifies.
		/// </summary>
		public SingleQuestProgress GetClaimableQuest()
		{
			DateTime now = _dateTimeService.Now(DateTimeType.Monotonic);
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			IQuestProgressReadonly questProgress = progress.GetQuestProgress();
			foreach (var current in questProgress.GetCurrentQuests())
			{
				SingleQuestProgress singleQuest = current.Value;
				if (singleQuest.currentAmount >= singleQuest.quest.neededAmountX
					&& singleQuest.startTime < now)
				{
					return singleQuest;
				}
			}

			return null;
		}

		/// <summary>
		/// Only the first matching level is used as the show-me target. A strategy with no matching
		/// levels yields a Cancel result, and a missing strategy yields the type's default value
		/// after a warning.
		/// </summary>
		public QuestProgressDialogRoot.Result GetShowMePath(Quest quest)
		{
			QuestType questType = quest.GetQuestType();
			QuestStrategyBase handler = GetStrategy(questType, quest.subQuestType);
			if (handler != null)
			{
				List<LevelNodeConfig> matchingLevels = handler.GetMatchingLevels(quest);
				if (matchingLevels != null && matchingLevels.Count > 0)
				{
					return new QuestProgressDialogRoot.Result()
					{
						resultType = handler.GetShowMeType(quest),
						showMeNodePath = matchingLevels[0].path
					};
				}
				else
				{
					return new QuestProgressDialogRoot.Result()
					{
						resultType = QuestProgressDialogRoot.ResultType.Cancel
					};
				}
			}
			else
			{
				SBDebug.LogWarning("Unknown quest type: " + questType, null);
				return default(QuestProgressDialogRoot.Result);
			}
		}

		public bool HasQuests()
		{
			// With the quests feature off, this is false whatever the stored progress holds.
			if (_featureFlags.quests)
			{
				IUserProgressReadonly progress = _userDataModel.GetProgress();
				IQuestProgressReadonly questProgress = progress.GetQuestProgress();
				IReadOnlyDictionary<QuestDifficulty, SingleQuestProgress> currentQuests = questProgress.GetCurrentQuests();
				return currentQuests.Count > 0;
			}
			else
			{
				return false;
			}
		}

		public bool HasUnseenQuests()
		{
			if (_featureFlags.quests)
			{
				IUserProgressReadonly progress = _userDataModel.GetProgress();
				IQuestProgressReadonly questProgress = progress.GetQuestProgress();
				foreach (var current in questProgress.GetCurrentQuests())
				{
					SingleQuestProgress singleQuest = current.Value;
					// A quest counts as unseen when it started at or after the last time the
					// quests dialog was seen and its remaining wait time from GetRemainingWaitTime
					// is below zero.
					if (singleQuest.startTime >= questProgress.GetLastSeenQuestsDialog())
					{
						// not seen yet
						if (GetRemainingWaitTime(singleQuest).TotalSeconds < 0)
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
