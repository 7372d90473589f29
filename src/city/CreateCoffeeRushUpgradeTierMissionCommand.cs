/*
 * Builds a mission to reach the next coffee rush tier. It returns null when the coffeeRush flag is
 * off, the player has no coffee rush, or the current tier is Tier3. Execute picks the mission type
 * and target tier from the current tier, then fills progress with beaten coffee rush levels
 * against the rounds the target tier requires. SetLevelOptions attaches suggested level paths,
 * chosen in one of three ways depending on the player's progression state.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CreateCoffeeRushUpgradeTierMissionCommand : BaseCommand
	{
		public CreateCoffeeRushUpgradeTierMissionCommand()
		{
		}

		public Mission Execute(MissionConfig config, PlayerProgressionState progressionState)
		{
			Mission mission = null;
			if (this._featureFlags.coffeeRush)
			{
				IUserProgressReadonly userProgress = this._userDataModel.GetProgress();
				ICoffeeRushProgress coffeeRushProgress = userProgress.GetCoffeeRushProgress();
				if (CoffeeRushQueries.HasCoffeeRush(coffeeRushProgress))
				{
					CoffeeRushConfig coffeeRushConfig = this._configService.GetConfig<CoffeeRushConfig>();
					CoffeeRushConfig.Tier currentTier = CoffeeRushQueries.GetCurrentTier(coffeeRushProgress, coffeeRushConfig);
					// No mission is made at Tier3. Any other tier is treated by the mappings below
					// as either Tier1 or the tier before Tier3.
					if (currentTier != CoffeeRushConfig.Tier.Tier3)
					{
						// Tier1 gets the upgrade to Tier2, and Tier2 the upgrade to Tier3.
						// Progress uses the same mapping.
						Mission.Type type = (currentTier == CoffeeRushConfig.Tier.Tier1) ? Mission.Type.CoffeeRushUpgradeToTier2 : Mission.Type.CoffeeRushUpgradeToTier3;
						mission = new Mission
						{
							type = type,
							bucket = config.bucket,
							priority = config.priority
						};
						this.SetLevelOptions(progressionState, mission);
						int coffeRushBeatenLevels = coffeeRushProgress.GetCoffeRushBeatenLevels();
						CoffeeRushConfig.Tier tier = (currentTier == CoffeeRushConfig.Tier.Tier1) ? CoffeeRushConfig.Tier.Tier2 : CoffeeRushConfig.Tier.Tier3;
						int roundsRequiredForCoffeeTier = coffeeRushConfig.GetRoundsRequiredForCoffeeTier(tier);
						// Example: at Tier1 with 3 beaten levels and 5 rounds required for Tier2,
						// progress reads 3 of 5.
						mission.progress = new Mission.Progress
						{
							collected = coffeRushBeatenLevels,
							needed = roundsRequiredForCoffeeTier
						};
					}
				}
			}
			return mission;
		}

		private void SetLevelOptions(PlayerProgressionState progressionState, Mission mission)
		{
			// At a monument, candidates are all level nodes in the city config, narrowed in the
			// order added by unlock state, missing resources, mastery, main branch, all missing
			// resources and the three current-tier filters. The first filter is marked
			// AllowEmptyResult and the rest PreventEmptyResult.
			if (progressionState.type == PlayerProgressionState.Type.AtMonument)
			{
				List<LevelNodeConfig> levelNodes = this._cityModel.GetCityConfig().levelNodes;
				FilterSet<LevelNodeConfig> filterSet = new FilterSet<LevelNodeConfig>();
				filterSet.Add(new IsUnlockedLevelNodeFilter(this._cityModel).AllowEmptyResult());
				filterSet.Add(new HasAnyResourcesLevelNodeFilter(this._cityModel, progressionState.missingResourceTypes).PreventEmptyResult());
				filterSet.Add(new NotMasteredLevelNodeFilter(this._cityModel).PreventEmptyResult());
				filterSet.Add(new IsOnMainBranchLevelNodeFilter().PreventEmptyResult());
				filterSet.Add(new HasAllResourcesLevelNodeFilter(this._cityModel, progressionState.missingResourceTypes).PreventEmptyResult());
				filterSet.Add(new CurrentTierLevelNodeFilter(this._cityModel, 1).PreventEmptyResult());
				filterSet.Add(new CurrentTierLevelNodeFilter(this._cityModel, 2).PreventEmptyResult());
				filterSet.Add(new CurrentTierLevelNodeFilter(this._cityModel, 3).PreventEmptyResult());
				levelNodes = filterSet.GetFilterResult(levelNodes);
				// Shuffling randomizes the suggestion order here and in the roadblock branch. The
				// default branch keeps the order the filter set returns.
				levelNodes.Shuffle<LevelNodeConfig>();
				List<NodePath> levelOptions = levelNodes.ConvertAll<NodePath>((LevelNodeConfig levelNodeConfig) => levelNodeConfig.path);
				// levelOptions is assigned only when something remains, so an empty result leaves
				// the mission's existing levelOptions value untouched. The same holds in the other
				// two branches.
				if (levelOptions.Count > 0)
				{
					mission.levelOptions = levelOptions;
				}
			}
			else
			{
				// At a roadblock, candidates come from
				// FindRecommendedLevelsForMissingBuildersOfConfigCommand, run on the roadblock
				// config at the last unlocked main-branch level.
				if (progressionState.type == PlayerProgressionState.Type.AtRoadblock)
				{
					NodePath lastUnlockedMainBranchLevelPath = this._cityModel.GetLastUnlockedMainBranchLevelPath();
					RoadblockNodeConfig roadblockNodeConfig = this._cityModel.GetCityConfig().GetRoadblockNodeConfig(lastUnlockedMainBranchLevelPath);
					List<LevelNodeConfig> levelNodeConfigs = this._commandFactory.Get<FindRecommendedLevelsForMissingBuildersOfConfigCommand>().Execute(roadblockNodeConfig);
					levelNodeConfigs.Shuffle<LevelNodeConfig>();
					List<NodePath> levelOptions = levelNodeConfigs.ConvertAll<NodePath>((LevelNodeConfig levelNodeConfig) => levelNodeConfig.path);
					if (levelOptions.Count > 0)
					{
						mission.levelOptions = levelOptions;
					}
				}
				else
				{
                    // In any other progression state, only the unlock, mastery and current-tier
                    // filters apply, with no resource or main-branch narrowing.
                    FilterSet<LevelNodeConfig> filterSet = new FilterSet<LevelNodeConfig>();
                    filterSet.Add(new IsUnlockedLevelNodeFilter(this._cityModel).AllowEmptyResult());
                    filterSet.Add(new NotMasteredLevelNodeFilter(this._cityModel).PreventEmptyResult());
                    filterSet.Add(new CurrentTierLevelNodeFilter(this._cityModel, 1).PreventEmptyResult());
                    filterSet.Add(new CurrentTierLevelNodeFilter(this._cityModel, 2).PreventEmptyResult());
                    filterSet.Add(new CurrentTierLevelNodeFilter(this._cityModel, 3).PreventEmptyResult());
					List<LevelNodeConfig> filterResult = filterSet.GetFilterResult(this._cityModel.GetCityConfig().levelNodes);
					List<NodePath> levelOptions = filterResult.ConvertAll<NodePath>((LevelNodeConfig levelNodeConfig) => levelNodeConfig.path);
					if (levelOptions.Count > 0)
					{
						mission.levelOptions = levelOptions;
					}
				}
			}
		}

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected IDateTimeService _dateTimeService;

		[Inject]
		protected ConfigService _configService;
	}
}
