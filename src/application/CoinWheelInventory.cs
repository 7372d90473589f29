using System;

namespace fenlevio.application
{
	/// <summary>
	/// Plain serialized counters. This class has no Merge of its own, so any combining of devices
	/// is left to its callers.
	/// </summary>
	[Serializable]
	public class CoinWheelInventory : ICoinWheelInventoryReadonly, IWheelInventoryReadonly
	{
		public int spinTickets;
		public int jackpotBarCounter;
		public int jackpotsWonCounter;

		public int GetSpinTickets()
		{
			return spinTickets;
		}

		public int GetJackpotBarCounter()
		{
			return jackpotBarCounter;
		}

		public int GetJackpotsWonCounter()
		{
			return jackpotsWonCounter;
		}
	}
}
