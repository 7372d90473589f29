/*
 * Stores how many extra-shot packages a player owns. Executing the transaction adds a fixed amount
 * to that count in a user inventory.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class ExtraShotsInventory : IExtraShotsInventoryReadonly
	{
		public int extraShotsPackages;

		public int GetExtraShotsPackages()
		{
			return extraShotsPackages;
		}
	}
	
	public class AddExtraShotsPackageTransaction : BaseInventoryTransaction
	{
		private readonly int _amount;

		public AddExtraShotsPackageTransaction(int amount)
		{
			_amount = amount;
		}

		public override void Execute(UserInventory inventory)
		{
			inventory.extraShotsInventory.extraShotsPackages += _amount;
		}
	}
}
