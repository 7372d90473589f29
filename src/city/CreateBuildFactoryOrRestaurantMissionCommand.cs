using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
/// <summary>
/// Finds the unbuilt, unlocked factory or restaurant with the fewest missing builders that passes
/// the completion and resource filters.
/// </summary>
public class CreateBuildFactoryOrRestaurantMissionCommand : BaseCommand
{
	[Inject]
	protected CityModel _cityModel;

	[Inject]
	protected ConfigService _configService;

	public CreateBuildFactoryOrRestaurantMissionCommand()
	{
	}

	public Mission Execute(MissionConfig config, PlayerProgressionState progressionState, Completion completionRequirement)
	{
		Mission mission = null;
		MissionsConfig missionsConfig = this._configService.GetConfig<MissionsConfig>();
		int closeToCompletionMaxMissingAmount = missionsConfig.recommendedMissions.nonRepeatableMissions.closeToCompletionMaxMissingAmount;
		// Starts at int.MaxValue so the first building that qualifies always wins.
		int val = int.MaxValue;
		BuildingType buildingType = BuildingType.None;
		NodePath nodePath = default(NodePath);
		using (List<NodePath>.Enumerator enumerator = this._cityModel.GetBuildingsPaths().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				NodePath current = enumerator.Current;
				BuildingType buildingType2 = this._cityModel.GetBuildingType(current);
				bool flag = buildingType2 == BuildingType.Factory || buildingType2 == BuildingType.Restaurant;
				if (flag)
				{
					bool flag2 = this._cityModel.IsBuildingUnlocked(current);
					if (flag2)
					{
						bool flag3 = !this._cityModel.IsBuildingBuilt(current);
						if (flag3)
						{
						                            int amountOfBuildersCollectedForBuilding = this._cityModel.GetAmountOfBuildersCollectedForBuilding(current);
                            int amountOfBuildersNeededForBuilding = this._cityModel.GetAmountOfBuildersNeededForBuilding(current);
							// Number of builders still missing. For example, 10 needed and 7
							// collected gives 3.
							int num = amountOfBuildersNeededForBuilding - amountOfBuildersCollectedForBuilding;
							bool meetsCompletionRequirement = this.GetMeetsCompletionRequirement(completionRequirement, num, closeToCompletionMaxMissingAmount);
							bool meetsResourceRequirement = this.GetMeetsResourceRequirement(current, buildingType2, progressionState);
							bool flag4 = meetsCompletionRequirement && meetsResourceRequirement;
							if (flag4)
							{
								// On a tie, a factory replaces a restaurant, so factories win
								// ties. Among buildings of the same type, the first in path order
								// is kept.
								bool flag5 = num == val;
								if (flag5)
								{
									bool flag6 = buildingType2 == BuildingType.Factory && buildingType == BuildingType.Restaurant;
									if (flag6)
									{
										buildingType = buildingType2;
										nodePath = current;
									}
								}
								else
								{
									bool flag7 = num < val;
									if (flag7)
									{
										val = num;
										buildingType = buildingType2;
										nodePath = current;
									}
								}
							}
						}
					}
				}
			}
		}
		// A default NodePath means nothing qualified, so the method returns null.
		bool flag8 = nodePath.IsValid();
		if (flag8)
		{
			Mission.Type type = (buildingType == BuildingType.Factory) ? Mission.Type.BuildFactory : Mission.Type.BuildRestaurant;
			Mission mission2 = new Mission
			{
				type = type,
				bucket = config.bucket,
				priority = config.priority
			};
			mission = mission2;
			mission.target = nodePath;
			mission.progress.collected = this._cityModel.GetAmountOfBuildersCollectedForBuilding(nodePath);
			mission.progress.needed = this._cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
		}
		return mission;
	}

	/// <summary>
	/// With a threshold of 3, Close takes 0–3 missing builders, Far takes 4 or more, and Any takes
	/// every count.
	/// </summary>
	private bool GetMeetsCompletionRequirement(Completion completionRequirement, int missingAmount, int closeToCompletionMaxMissingAmount)
	{
		bool result = (completionRequirement == Completion.Close && missingAmount <= closeToCompletionMaxMissingAmount) || (completionRequirement == Completion.Far && missingAmount > closeToCompletionMaxMissingAmount) || completionRequirement == Completion.Any;
		return result;
	}

	/// <summary>
	/// If nothing is missing, every building passes. Otherwise the building must offer at least one
	/// missing resource type. Any other building type always fails.
	/// </summary>
	private bool GetMeetsResourceRequirement(NodePath path, BuildingType buildingType, PlayerProgressionState progressionState)
	{
		bool result = true;
		bool flag = progressionState.missingResourceTypes.Count > 0;
		if (flag)
		{
			ReadOnlyCollection<Resource.Type> readOnlyCollection = null;
			bool flag2 = buildingType == BuildingType.Factory;
			if (flag2)
			{
				FactoryNodeConfig factoryNodeConfig = this._cityModel.GetCityConfig().GetFactoryNodeConfig(path);
				readOnlyCollection = new ReadOnlyCollection<Resource.Type>(factoryNodeConfig.resourceOptions);
			}
			else
			{
				bool flag3 = buildingType == BuildingType.Restaurant;
				if (flag3)
				{
					RestaurantNodeConfig restaurantNodeConfig = this._cityModel.GetCityConfig().GetRestaurantNodeConfig(path);
					readOnlyCollection = restaurantNodeConfig.GetResourceRewards().GetTypeList();
				}
			}
			result = false;
			bool flag4 = readOnlyCollection != null;
			if (flag4)
			{
                    foreach (Resource.Type type in progressionState.missingResourceTypes)
                    {
                        bool flag5 = readOnlyCollection.Contains(type);
                        if (flag5)
                        {
                            result = true;
                            break;
                        }
                    }
            }
		}
		return result;
	}

	public enum Completion
	{
		Any,
		Close,
		Far
	}
}
}
