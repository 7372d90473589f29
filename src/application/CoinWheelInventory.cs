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

		/// <summary>
		/// The coin wheel spins on tickets only; it has no cooldown.
		/// </summary>
		public DateTime NextSpinTime()
		{
			return DateTime.MinValue;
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
