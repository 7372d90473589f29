/*
 * Serializable piggy bank defaults: unlock level, three tier reward amounts, minimum and maximum
 * reward thresholds, auto-open and cooldown values, and the store product id with its US dollar
 * price.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class PiggyBankConfig : IConfig
	{
		public int unlockLevel = 25;
		public int firstTierRewardAmount = 30;
		public int secondTierRewardAmount = 60;
		public int thirdTierRewardAmount = 120;
		public int minRewardThreshold = 750;
		public int maxRewardThreshold = 1500;
		public int autoOpenFrequency = 48;
		public int piggyBankCooldown = 24;
		public string productId = "offer_piggy_bank_1";
		public float usDollarPrice = 3.49f;
	}
}
