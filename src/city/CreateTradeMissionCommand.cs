/*
 * Builds a Trade mission targeting the first unlocked, unbuilt trader in building order, or
 * returns null when none qualifies. When the player lacks resource types, a trader qualifies only
 * if its resource reward holds one of them. Otherwise it qualifies if it gives boost rewards or
 * coins.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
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
					if (this._cityModel.GetBuildingType(current) == BuildingType.Trader && this._cityModel.IsBuildingUnlocked(current) && !this._cityModel.IsBuildingBuilt(current))
					{
						TraderNodeConfig traderNodeConfig = this._cityModel.GetCityConfig().GetTraderNodeConfig(current);
						if (playerProgressionState.missingResourceTypes.Count > 0)
						{
							bool meetsResourceRequirement = this.GetMeetsResourceRequirement(traderNodeConfig, playerProgressionState);
							if (meetsResourceRequirement)
							{
								nodePath = current;
							}
						}
						else
						{
							if (traderNodeConfig.boostRewards.Count > 0 || traderNodeConfig.coinsReward > 0)
							{
								nodePath = current;
							}
						}
						// The scan stops at the first qualifying trader, so later traders are
						// never checked.
						if (nodePath.IsValid())
						{
							break;
						}
					}
				}
			}
			if (nodePath.IsValid())
			{
				mission = new Mission
				{
					type = Mission.Type.Trade,
					bucket = config.bucket,
					priority = config.priority
				};
				mission.target = nodePath;
			}
			return mission;
		}

		/// <summary>
		/// Returns true on the first missing type the reward holds. Execute calls it only when the
		/// missing list is non-empty.
		/// </summary>
		private bool GetMeetsResourceRequirement(TraderNodeConfig traderConfig, PlayerProgressionState playerProgressionState)
		{
			ResourceCollection resourceReward = traderConfig.GetResourceReward();
			foreach (Resource.Type type in playerProgressionState.missingResourceTypes)
			{
				if (resourceReward.HasResourceOfType(type))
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
