/*
 * Looks up a stored daily deal purchase by product id. If one exists, it applies a transaction
 * removing purchases with the same product id. It returns the found purchase or null.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
	public class ConsumeDailyDealPurchaseCommand : BaseCommand
	{
		[Inject] protected UserDataModel _userDataModel;

		public DailyDealPurchase Execute(string productId)
		{
			var dailyDealPurchase = _userDataModel.GetProgress().GetDailyDealProgress().GetDailyDealPurchase(productId);
			if (dailyDealPurchase != null)
			{
				_userDataModel.ModifyProgress(new RemoveDailyDealPurchasesWithSameProductIdTransaction(dailyDealPurchase));
			}

			return dailyDealPurchase;
		}
	}
}
