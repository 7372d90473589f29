/*
 * Picks one unlocked, unbuilt factory or restaurant for a build mission, or returns null when none
 * qualifies. Execute walks every building path and keeps candidates that pass two tests: the
 * completion test, which compares missing builders against the configured close-to-completion
 * limit, and the resource test, which asks whether the building offers a type the player lacks.
 * From these it keeps the one with the fewest missing builders. The chosen building's collected
 * and needed builder counts are read again from the city model to fill the mission's progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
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
		// Starting at int.MaxValue lets the first qualifying building win the comparison below.
		// nodePath is replaced only when a candidate is kept, and IsValid after the loop decides
		// whether a mission is built.
		int fewestMissingBuilders = int.MaxValue;
		BuildingType buildingType = BuildingType.None;
		NodePath nodePath = default(NodePath);
		using (List<NodePath>.Enumerator enumerator = this._cityModel.GetBuildingsPaths().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				NodePath current = enumerator.Current;
				BuildingType currentBuildingType = this._cityModel.GetBuildingType(current);
				if (currentBuildingType == BuildingType.Factory || currentBuildingType == BuildingType.Restaurant)
				{
					if (this._cityModel.IsBuildingUnlocked(current))
					{
						if (!this._cityModel.IsBuildingBuilt(current))
						{
						                            int amountOfBuildersCollectedForBuilding = this._cityModel.GetAmountOfBuildersCollectedForBuilding(current);
                            int amountOfBuildersNeededForBuilding = this._cityModel.GetAmountOfBuildersNeededForBuilding(current);
							int missingBuilders = amountOfBuildersNeededForBuilding - amountOfBuildersCollectedForBuilding;
							bool meetsCompletionRequirement = this.GetMeetsCompletionRequirement(completionRequirement, missingBuilders, closeToCompletionMaxMissingAmount);
							bool meetsResourceRequirement = this.GetMeetsResourceRequirement(current, currentBuildingType, progressionState);
							if (meetsCompletionRequirement && meetsResourceRequirement)
							{
								// On a tie, a factory replaces an earlier restaurant, but no other
								// tie changes the pick. Example: a restaurant missing 3 followed
								// by a factory missing 3 ends on the factory. A factory followed
								// by a restaurant keeps the factory.
								if (missingBuilders == fewestMissingBuilders)
								{
									if (currentBuildingType == BuildingType.Factory && buildingType == BuildingType.Restaurant)
									{
										buildingType = currentBuildingType;
										nodePath = current;
									}
								}
								else
								{
									if (missingBuilders < fewestMissingBuilders)
									{
										fewestMissingBuilders = missingBuilders;
										buildingType = currentBuildingType;
										nodePath = current;
									}
								}
							}
						}
					}
				}
			}
		}
		if (nodePath.IsValid())
		{
			// Only Factory and Restaurant can be kept by the loop, so anything not Factory maps to
			// BuildRestaurant.
			Mission.Type type = (buildingType == BuildingType.Factory) ? Mission.Type.BuildFactory : Mission.Type.BuildRestaurant;
			mission = new Mission
			{
				type = type,
				bucket = config.bucket,
				priority = config.priority
			};
			mission.target = nodePath;
			mission.progress.collected = this._cityModel.GetAmountOfBuildersCollectedForBuilding(nodePath);
			mission.progress.needed = this._cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
		}
		return mission;
	}

	/// <summary>
	/// Close accepts missingAmount at or below the limit, Far only above it, and Any accepts
	/// everything. With a limit of 2, missing 2 counts as Close and missing 3 as Far.
	/// </summary>
	private bool GetMeetsCompletionRequirement(Completion completionRequirement, int missingAmount, int closeToCompletionMaxMissingAmount)
	{
		bool result = (completionRequirement == Completion.Close && missingAmount <= closeToCompletionMaxMissingAmount) || (completionRequirement == Completion.Far && missingAmount > closeToCompletionMaxMissingAmount) || completionRequirement == Completion.Any;
		return result;
	}

	/// <summary>
	/// With no missing resource types, every building passes. Otherwise a building passes only if
	/// its offered types include at least one missing type: factory resource options for a factory,
	/// restaurant reward types for a restaurant. Any other building type offers nothing and fails.
	/// </summary>
	private bool GetMeetsResourceRequirement(NodePath path, BuildingType buildingType, PlayerProgressionState progressionState)
	{
		bool result = true;
		if (progressionState.missingResourceTypes.Count > 0)
		{
			ReadOnlyCollection<Resource.Type> offeredResourceTypes = null;
			if (buildingType == BuildingType.Factory)
			{
				FactoryNodeConfig factoryNodeConfig = this._cityModel.GetCityConfig().GetFactoryNodeConfig(path);
				offeredResourceTypes = new ReadOnlyCollection<Resource.Type>(factoryNodeConfig.resourceOptions);
			}
			else
			{
				if (buildingType == BuildingType.Restaurant)
				{
					RestaurantNodeConfig restaurantNodeConfig = this._cityModel.GetCityConfig().GetRestaurantNodeConfig(path);
					offeredResourceTypes = restaurantNodeConfig.GetResourceRewards().GetTypeList();
				}
			}
			result = false;
			if (offeredResourceTypes != null)
			{
                    foreach (Resource.Type type in progressionState.missingResourceTypes)
                    {
                        if (offeredResourceTypes.Contains(type))
                        {
                            result = true;
                            break;
                        }
                    }
            }
		}
		return result;
	}

	/// <summary>
	/// Selects which band of missing builders Execute accepts; GetMeetsCompletionRequirement
	/// applies it.
	/// </summary>
	public enum Completion
	{
		Any,
		Close,
		Far
	}
}
}
