/*
 * One wheel slice, made up of a reward and a rarity stored as a string, which GetRarity parses to
 * WheelRewardRarity. The rarity defaults to Normal.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class WheelEntryConfig
	{
		public RewardItemConfig reward = new RewardItemConfig();
		public string rarity = WheelRewardRarity.Normal.ToString();


		public WheelRewardRarity GetRarity()
		{
			WheelRewardRarity wRarity;
			EnumUtils.TryParseEnum(rarity, out wRarity);
			return wRarity;
		}

		public override string ToString()
		{
			return string.Format("{0} reward: {1}", rarity, reward);
		}
	}
}
