/*
 * Holds wheel configuration data. The in-game wheel adds a spin cost and a spin cooldown to the
 * base wheel config. A reward stores its type as a string that is parsed on every query, has
 * helpers that map it to resource or boost kinds, and can nest an alternative reward.
 */
using System;
using UnityEngine;
using fenlevio.gameplay;

namespace fenlevio.application
{
	[Serializable]
	public class IngameWheelConfig : BaseWheelConfig
	{
		public int spinCost = 100;
		public int blockNextSpinDurationInSeconds;
		
		public IngameWheelConfig()
		{
			// 3 * 60 * 60 gives a 10800-second, or three-hour, cooldown. The constructor also sets
			// the inherited first spin index to 3.
			blockNextSpinDurationInSeconds = 3 * 60 * 60;
			firstSpinIndex = 3;
		}
	}
	
	[Serializable]
	public class WheelRewardConfig
	{
		public string type = WheelRewardType.None.ToString();
		public int amount = 0;
		public WheelRewardConfig alternative;

		public WheelRewardType GetRewardType()
		{
			EnumUtils.TryParseEnum(type, out WheelRewardType rewardType);
			return rewardType;
		}

		public bool IsRewardResource()
		{
			var rewardType = GetRewardType();
			return rewardType == WheelRewardType.CommonResource || rewardType == WheelRewardType.RareResource || rewardType == WheelRewardType.EpicResource;
		}

		public Resource.Type GetResourceTypeForReward()
		{
			switch (GetRewardType())
			{
				case WheelRewardType.RareResource: return Resource.Type.Rare;
				case WheelRewardType.EpicResource: return Resource.Type.Epic;
				// Any type that is neither rare nor epic, including non-resource types, maps to
				// Common, so check IsRewardResource before relying on this.
				default: return Resource.Type.Common;
			}
		}

		public Resource GetResourceRewardFromAdWheel()
		{
			// Follows the same Common fallback, so a non-resource reward still yields a Common
			// resource with the configured amount.
			return new Resource(GetResourceTypeForReward(), amount);
		}

		public bool IsRewardLives()
		{
			return GetRewardType() == WheelRewardType.Lives;
		}

		public bool IsRewardUnlimitedLives()
		{
			return GetRewardType() == WheelRewardType.UnlimitedLives;
		}

		public bool IsRewardBoost()
		{
			var rewardType = GetRewardType();
			return rewardType == WheelRewardType.RemoveHingeBoosts || rewardType == WheelRewardType.FireballBoosts || rewardType == WheelRewardType.BombRushBoosts;
		}

		public BoostType GetBoostTypeForReward()
		{
			switch (GetRewardType())
			{
				case WheelRewardType.RemoveHingeBoosts: return BoostType.RemoveHinge;
				case WheelRewardType.FireballBoosts: return BoostType.Fireball;
				case WheelRewardType.BombRushBoosts: return BoostType.BombRush;
				// Any non-boost type maps to BoostType.None.
				default: return BoostType.None;
			}
		}

		public override string ToString()
		{
			// Formats the alternative recursively; a null alternative prints as nothing, for
			// example "[Lives 2 ()]".
			return $"[{type} {amount} ({alternative})]";
		}
	}
}
