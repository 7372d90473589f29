/*
 * Builds an UpgradeFactory mission targeting the built factory with the lowest current upgrade
 * tier index that can still be upgraded and suits the player's missing resources, or returns null
 * if none does. Upgrade capacity comes from the number of upgrade tiers the city model lists for
 * the factory's resource type. The strict comparison means that, on equal tier indexes, the first
 * factory enumerated is kept.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CreateUpgradeFactoryMissionCommand : BaseCommand
	{
		public CreateUpgradeFactoryMissionCommand()
		{
		}

		public Mission Execute(MissionConfig config, PlayerProgressionState progressionState)
		{
			Mission mission = null;
			int lowestTierIndex = int.MaxValue;
			NodePath nodePath = default(NodePath);
			using (List<NodePath>.Enumerator enumerator = this._cityModel.GetBuildingsPaths().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					NodePath current = enumerator.Current;
					BuildingType buildingType = this._cityModel.GetBuildingType(current);
					if (buildingType == BuildingType.Factory && this._cityModel.IsBuildingBuilt(current))
					{
						IFactoryProgressReadonly factoryProgress = this._userDataModel.GetProgress().GetCurrentCityProgress().GetBuildingProgress(current).GetFactoryProgress();
						// A factory without factory progress is logged and ends the scan, keeping
						// whatever was picked before it.
						if (factoryProgress == null)
						{
							SBDebug.LogError("Missing factory progress", new object[]
							{
								current.ToString()
							});
							break;
						}
						int tierIndex;
						bool canUpgradeFactory = this.GetCanUpgradeFactory(factoryProgress, out tierIndex);
						bool meetsResourceRequirement = this.GetMeetsResourceRequirement(factoryProgress, progressionState);
						if (canUpgradeFactory)
						{
							if (meetsResourceRequirement && tierIndex < lowestTierIndex)
							{
								lowestTierIndex = tierIndex;
								nodePath = current;
							}
						}
					}
				}
			}
			if (nodePath.IsValid())
			{
				mission = new Mission
				{
					type = Mission.Type.UpgradeFactory,
					bucket = config.bucket,
					priority = config.priority
				};
				mission.target = nodePath;
			}
			return mission;
		}

		/// <summary>
		/// The last tier index is count - 1, so a factory can upgrade only below it. Example: with
		/// 4 tiers, index 2 can upgrade and index 3 cannot.
		/// </summary>
		private bool GetCanUpgradeFactory(IFactoryProgressReadonly factoryProgress, out int tierIndex)
		{
			tierIndex = factoryProgress.GetUpgradeTierIndex();
			int count = this._cityModel.GetFactoryUpgradeTiers(factoryProgress.GetResourceType()).Count;
			return tierIndex < count - 1;
		}

		/// <summary>
		/// With nothing missing, every factory passes. Otherwise the factory's own resource type
		/// must be among the missing types.
		/// </summary>
		private bool GetMeetsResourceRequirement(IFactoryProgressReadonly factoryProgress, PlayerProgressionState progressionState)
		{
			bool result = true;
			if (progressionState.missingResourceTypes.Count > 0)
			{
				Resource.Type resourceType = factoryProgress.GetResourceType();
				result = progressionState.missingResourceTypes.Contains(resourceType);
			}
			return result;
		}

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected UserDataModel _userDataModel;
	}
}
