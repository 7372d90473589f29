/*
 * Builds a new daily challenge model from config and the previous challenge: a new UUID, a
 * weighted random reward, the next refresh time, a set of levels, and an objective picked against
 * the recent objective history. The model is marked valid only when exactly the required number of
 * levels was found and a reward could be chosen. The caller stores the returned model.
 */
using fenlevio.application;
using fenlevio.foundation;
using System;
using System.Collections.Generic;
using fenlevio.gameplay;

namespace fenlevio.city
{
	public class SetupNewDailyChallengeModelCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected ConfigService _configService;
		[Inject]
		protected IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptions;
		[Inject]
		protected IDateTimeService _dateTimeService;

		/// <summary>
		/// Sets how many past objectives are kept before the last one is added; with 2, the history
		/// [a,b] plus a valid prior objective c becomes [b,c].
		/// </summary>
		public const int MAX_MEMORY = 2;
		private DailyChallengeConfig _dailyChallengeConfig;
		/// <summary>
		/// SelectReward sets this as a side effect, so Execute must call SelectReward before
		/// computing valid.
		/// </summary>
		private bool _validReward;

		public virtual DailyChallengeModel Execute()
		{
			DailyChallengeModel dailyChallengeModel = new DailyChallengeModel();
			IDailyChallengeInventoryReadonly prior = _userDataModel.GetInventory().GetDailyChallengeInventory();
			dailyChallengeModel.uuid = Guid.NewGuid().ToString("N");
			DateTime now = _dateTimeService.Now(DateTimeType.Local);

			_dailyChallengeConfig = _configService.GetConfig<DailyChallengeConfig>();

			dailyChallengeModel.reward = SelectReward(_dailyChallengeConfig.possibleRewards);
			dailyChallengeModel.collected = false;
			// For example, a challenge created at 10:00 with a 09:00 refresh runs until 09:00 the
			// next day.
			dailyChallengeModel.refreshTime = RefreshTimeHelper.NextRefreshTime(now, _dailyChallengeConfig.refreshTimeHour, _dailyChallengeConfig.refreshTimeMinute);
			dailyChallengeModel.creationTime = now;
			dailyChallengeModel.remainingNodes = _commandFactory.Get<SelectDailyChallengeLevelsCommand>().Execute(_dailyChallengeConfig.levelsRequired);
			// This reads _validReward, which the SelectReward call above has just set.
			dailyChallengeModel.valid = dailyChallengeModel.remainingNodes.Count == _dailyChallengeConfig.levelsRequired && _validReward;
			dailyChallengeModel.pastObjectives = CreateObjectiveHistory(prior.GetPastObjectives(), prior.GetObjective(),
				prior.IsValid());
			// The updated history is passed in, so the new pick takes the recent objectives into
			// account.
			dailyChallengeModel.objective = _dailyChallengeItemDescriptions.GetRandomIndex(dailyChallengeModel.pastObjectives);
			dailyChallengeModel.city = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();

			return dailyChallengeModel;
		}

		/// <summary>
		/// Picks a weighted index among the rewards whose boost feature is unlocked, using each
		/// chance as its weight. If no reward is unlocked, it falls back to index 0 and leaves
		/// _validReward false, so the model is still built but marked invalid. The list must hold
		/// at least one reward for index 0 to exist.
		/// </summary>
		private Reward SelectReward(List<RewardPossibility> possibleRewards)
		{
			int size = possibleRewards.Count;
			float[] probabilities = new float[size];
			bool[] enabled = new bool[size];
			bool atLeastOneEnabled = false;

			for (int i = 0; i < size; i++)
			{
				probabilities[i] = possibleRewards[i].chance;
				enabled[i] = _userDataModel.GetProgress()
					.IsFeatureUnlocked(UnlockableFeatures.GetFeatureForBoost(possibleRewards[i].boostType));
				atLeastOneEnabled = atLeastOneEnabled || enabled[i];
			}

			int index = 0;
			_validReward = false;
			if (atLeastOneEnabled)
			{
				index = RandomIndexGenerator.GetIndex(probabilities, enabled);
				_validReward = true;
			}
			else
			{
				if (SbsEnvironment.CurrentEnvironment != SbsEnvironment.Environment.PRODUCTION)
				{
					SBDebug.LogError("No boosts unlocked to reward for daily challenge. This really shouldn't happen.");
				}
			}

			BoostType boostType = possibleRewards[index].boostType;
			return new Reward(boostType, possibleRewards[index].count);
		}

		/// <summary>
		/// Changes the passed list in place and returns that same list instance.
		/// </summary>
		private static List<int> CreateObjectiveHistory(List<int> pastObjectives, int lastObjective, bool isPriorValid)
		{
			//prior valid?
			if (isPriorValid)
			{
				//just make sure we don't exceed the max memory
				while (pastObjectives.Count >= MAX_MEMORY)
				{
					pastObjectives.RemoveAt(0);
				}

				//AND add the objective of the last daily challenge
				pastObjectives.Add(lastObjective);
			}
			//else means that maybe this is the first time that the player is loading with daily challenge
			//so no need to add anything that could be completed recently - Doing so might cause some restriction when looking
			//for possible new objectives

			return pastObjectives;
		}
	}
}
