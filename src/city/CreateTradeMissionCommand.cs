using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	/// <summary>
	/// Picks the first unlocked, unbuilt trader in path order that offers a missing resource type.
	/// When nothing is missing, it needs any boost or coin reward instead.
	/// </summary>
	public class CreateTradeMissionCommand : BaseCommand
	{
		public CreateTradeMissionCommand()
		{
		}

		public Mission Execute(MissionConfig config, PlayerProgressionState playerProgressionState)
		{
			Mission mission = null;
			NodePath nodePath = default(NodePath);
			using (List<NodePath>.Enumerator enumerator = this._cityModel.GetBuildingsPaths().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					NodePath current = enumerator.Current;
					bool flag = this._cityModel.GetBuildingType(current) == BuildingType.Trader && this._cityModel.IsBuildingUnlocked(current) && !this._cityModel.IsBuildingBuilt(current);
					if (flag)
					{
						TraderNodeConfig traderNodeConfig = this._cityModel.GetCityConfig().GetTraderNodeConfig(current);
						bool flag2 = playerProgressionState.missingResourceTypes.Count > 0;
						if (flag2)
						{
							bool meetsResourceRequirement = this.GetMeetsResourceRequirement(traderNodeConfig, playerProgressionState);
							if (meetsResourceRequirement)
							{
								nodePath = current;
							}
						}
						else
						{
							bool flag3 = traderNodeConfig.boostRewards.Count > 0 || traderNodeConfig.coinsReward > 0;
							if (flag3)
							{
								nodePath = current;
							}
						}
						// Stops at the first trader that qualifies. nodePath is only ever set
						// while the loop runs, so once valid it ends the search.
						bool flag4 = nodePath.IsValid();
						if (flag4)
						{
							break;
						}
					}
				}
			}
			bool flag5 = nodePath.IsValid();
			if (flag5)
			{
				Mission mission2 = new Mission
				{
					type = Mission.Type.Trade,
					bucket = config.bucket,
					priority = config.priority
				};
				mission = mission2;
				mission.target = nodePath;
			}
			return mission;
		}

		private bool GetMeetsResourceRequirement(TraderNodeConfig traderConfig, PlayerProgressionState playerProgressionState)
		{
			ResourceCollection resourceReward = traderConfig.GetResourceReward();
			foreach (Resource.Type type in playerProgressionState.missingResourceTypes)
			{
				bool flag = resourceReward.HasResourceOfType(type);
				if (flag)
				{
					return true;
				}
			}
			return false;
		}

		[Inject]
		protected CityModel _cityModel;
	}
}
