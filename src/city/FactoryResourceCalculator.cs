/*
 * Computes how much a factory has produced from the rate and capacity of its upgrade tier in the
 * balancing config and from the time since it was last used. GetResource and GetRatio look up the
 * tier and share the static GetAmount. FakeLastTimeUsedForTargetFillRate works the other way and
 * yields a last-used time that produces a chosen fill fraction.
 */
using System;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class FactoryResourceCalculator : IInjectable
    {
        [Inject]
        protected ConfigService _configService;

        public FactoryResourceCalculator()
        {
        }

        BalancingGeneralConfig GetBalancingGeneralConfig()
        {
            return _configService.GetConfig<BalancingGeneralConfig>();
        }

        public Resource GetResource(IFactoryProgressReadonly factoryProgress, DateTime now)
        {
            BalancingGeneralConfig balancingConfig = GetBalancingGeneralConfig();

            // A tier index that the config cannot supply for this resource type throws here rather
            // than producing a resource.
            if (!balancingConfig.IsValidFactoryUpgradeTier(factoryProgress.GetUpgradeTierIndex(), factoryProgress.GetResourceType()))
            {
                throw new UnityException("Factory config doesn't have enough tiers!");
            }

            FactoryUpgradeTier tier = balancingConfig.GetFactoryUpgradeTier(factoryProgress.GetUpgradeTierIndex(), factoryProgress.GetResourceType());
            int amount = GetAmount(tier.resourcesPerMinute, tier.capacity, factoryProgress.GetLastTimeUsed(), now);
            return new Resource(factoryProgress.GetResourceType(), amount);
        }

        public float GetRatio(FactoryNodeConfig factoryConfig, IFactoryProgressReadonly factoryProgress, DateTime now)
        {
            BalancingGeneralConfig balancingConfig = GetBalancingGeneralConfig();

            FactoryUpgradeTier upgradeTier = balancingConfig.GetFactoryUpgradeTier(factoryProgress.GetUpgradeTierIndex(), factoryProgress.GetResourceType());
            int amount = GetAmount(upgradeTier.resourcesPerMinute, upgradeTier.capacity, factoryProgress.GetLastTimeUsed(), now);
            // Example: 30 of a capacity of 60 gives 0.5; Clamp01 keeps the result between 0 and 1,
            // so a negative amount becomes 0.
            var fillRatio = (float)amount / upgradeTier.capacity;

            return Mathf.Clamp01(fillRatio);
        }

        public static int GetAmount(float resourcesPerMinute, int capacity, DateTime lastTimeUsed, DateTime now)
        {
            var timeSinceLastUse = now - lastTimeUsed;

            // Example: 2.5 per minute over 7 minutes gives floor(17.5) = 17. The result is capped
            // at capacity but has no lower bound, so a lastTimeUsed later than now gives a
            // negative amount.
            var restoredAmount = Mathf.FloorToInt(resourcesPerMinute * (float)timeSinceLastUse.TotalMinutes);
            return Mathf.Min(restoredAmount, capacity);
        }

        public static DateTime FakeLastTimeUsedForTargetFillRate(float capacityFraction, FactoryUpgradeTier tier, DateTime now)
        {
            // Checked first because the capacity is divided by this rate below.
            if (tier.resourcesPerMinute == 0)
            {
                throw new UnityException("Production rate can't be zero!");
            }

            // Example: a capacity of 60 at 2 per minute is full after 30 minutes; a fraction of
            // 0.5 puts last use 15 minutes before now, which GetAmount turns back into 30.
            var minutesToFull = ((float)tier.capacity / tier.resourcesPerMinute);
            var minutesToTargetAmount = minutesToFull * (capacityFraction);
            var fakeLastTimeUsed = now.AddMinutes(-minutesToTargetAmount);

            return fakeLastTimeUsed;
        }
    }
}
