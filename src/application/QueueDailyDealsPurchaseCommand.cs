/*
 * Stores a pending daily deal purchase: it puts the store transaction id on the setup's purchase
 * and adds it to progress through a transaction.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
	public class QueueDailyDealsPurchaseCommand : BaseCommand
	{
		[Inject] protected UserDataModel _userDataModel;

		public void Execute(DailyDealSetupVo dailyDealSetupVo, string transactionId)
		{
			var dailyDealPurchase = dailyDealSetupVo.dailyDealPurchase;
			dailyDealPurchase.transactionId = transactionId;

			_userDataModel.ModifyProgress(new AddDailyDealPurchaseTransaction(dailyDealPurchase));
		}
	}
}
