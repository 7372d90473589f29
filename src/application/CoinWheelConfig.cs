/*
 * Settings for a wheel paid for in coins, built on BaseWheelConfig; the constructor replaces the
 * inherited unlock level with this wheel's own value.
 */
namespace fenlevio.application
{
	using System;

	[Serializable]
	public class CoinWheelConfig : BaseWheelConfig
	{
		public int costPerSpin = 200;
		public string winningOddsFaqPublishId = "2469"; 

		public CoinWheelConfig()
		{
			this.unlockLevel = 34;
		}
	}
}
