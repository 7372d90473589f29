using System;
using UnityEngine;

namespace fenlevio.application
{
	[Serializable]
	public class IngameWheelConfig : BaseWheelConfig
	{
		public int spinCost = 100;
		public int blockNextSpinDurationInSeconds;
		
		public IngameWheelConfig()
		{
			// 3 * 60 * 60 = 10800 seconds, three hours between spins.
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
			// An unparseable type string leaves rewardType at its default value.
			EnumUtils.TryParseEnum(type, out WheelRewardType rewardType);
			return rewardType;
		}

		public override string ToString()
		{
			return $"[{type} {amount} ({alternative})]";
		}
	}
}
