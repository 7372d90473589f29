/*
 * Adds a dollar amount to local history, saves it, then runs the device-based player spending
 * update.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class RecordSpendDollarsCommand : BaseCommand
	{
		public void Execute(float priceAmount)
		{
			LocalHistory.Instance.AddAmountOfDollarsSpent(priceAmount);
			LocalHistory.Save();
			_commandFactory.Get<UpdateDeviceBasedPlayerSpendingCommand>().Execute();
		}
	}
}
