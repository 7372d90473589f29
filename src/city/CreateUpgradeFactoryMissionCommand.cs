using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	/// <summary>
	/// Picks the built factory with the lowest upgrade tier index that can still upgrade and makes
	/// a missing resource, if any resources are missing.
	/// </summary>
	public class CreateUpgradeFactoryMissionCommand : BaseCommand
	{
		public CreateUpgradeFactoryMissionCommand()
		{
		}

		public Mission Execute(MissionConfig config, PlayerProgressionState progressionState)
		{
			Mission mission = null;
			int num = int.MaxValue;
			NodePath nodePath = default(NodePath);
			using (List<NodePath>.Enumerator enumerator = this._cityModel.GetBuildingsPaths().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					NodePath current = enumerator.Current;
					BuildingType buildingType = this._cityModel.GetBuildingType(current);
					bool flag = buildingType == BuildingType.Factory && this._cityModel.IsBuildingBuilt(current);
					if (flag)
					{
						IFactoryProgressReadonly factoryProgress = this._userDataModel.GetProgress().GetCurrentCityProgress().GetBuildingProgress(current).GetFactoryProgress();
						bool flag2 = factoryProgress == null;
						if (flag2)
						{
							SBDebug.LogError("Missing factory progress", new object[]
							{
								current.ToString()
							});
							// A factory with no progress ends the whole scan. Factories later in
							// path order are never considered.
							break;
						}
						int val;
						bool canUpgradeFactory = this.GetCanUpgradeFactory(factoryProgress, out val);
						bool meetsResourceRequirement = this.GetMeetsResourceRequirement(factoryProgress, progressionState);
						if (canUpgradeFactory)
						{
							// A strict less-than, so on equal tiers the first factory in path
							// order is kept.
							bool flag3 = meetsResourceRequirement && val < num;
							if (flag3)
							{
								num = val;
								nodePath = current;
							}
						}
					}
				}
			}
			bool flag4 = nodePath.IsValid();
			if (flag4)
			{
				Mission mission2 = new Mission
				{
					type = Mission.Type.UpgradeFactory,
					bucket = config.bucket,
					priority = config.priority
				};
				mission = mission2;
				mission.target = nodePath;
			}
			return mission;
		}

		private bool GetCanUpgradeFactory(IFactoryProgressReadonly factoryProgress, out int tierIndex)
		{
			tierIndex = factoryProgress.GetUpgradeTierIndex();
			int count = this._cityModel.GetFactoryUpgradeTiers(factoryProgress.GetResourceType()).Count;
			// The last tier index is count - 1, so for example 3 tiers allow upgrading only from
			// index 0 or 1.
			return tierIndex < count - 1;
		}

		private bool GetMeetsResourceRequirement(IFactoryProgressReadonly factoryProgress, PlayerProgressionState progressionState)
		{
			bool result = true;
			bool flag = progressionState.missingResourceTypes.Count > 0;
			if (flag)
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
