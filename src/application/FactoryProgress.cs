/*
 * Holds a factory's resource type, upgrade tier and last use time, and works out from the tier
 * whether it is fully upgraded and how many upgrades remain.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class FactoryProgress : IFactoryProgressReadonly
	{
		private const int MAX_FACTORY_UPGRADE_TIER = 2;
		
		public Resource.Type resourceType;
		public int upgradeTierIndex;
		public DateTime lastTimeUsed;
		
		public Resource.Type GetResourceType()
		{
			return resourceType;
		}

		public int GetUpgradeTierIndex()
		{
			return upgradeTierIndex;
		}

		public DateTime GetLastTimeUsed()
		{
			return lastTimeUsed;
		}

		public bool IsAtMaxUpgradeTier()
		{
			return upgradeTierIndex == MAX_FACTORY_UPGRADE_TIER;
		}

		public int GetRemainingUpgrades()
		{
			// Tier 0 gives 2 remaining and tier 2 gives 0.
			return MAX_FACTORY_UPGRADE_TIER - upgradeTierIndex;
		}
	}
}
