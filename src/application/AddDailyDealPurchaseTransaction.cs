/*
 * Appends a daily deal purchase to the stored purchase list unless an entry with the same dealId
 * and transactionId is already there. The flag below is true exactly when no such entry exists,
 * and that is the case in which the add runs.
 */
namespace fenlevio.application
{
	using fenlevio.city;

	public class AddDailyDealPurchaseTransaction : BaseProgressTransaction
	{
		private readonly DailyDealPurchase _purchase;

		public AddDailyDealPurchaseTransaction( DailyDealPurchase purchase  )
		{
			_purchase = purchase;
		}

		public override void Execute( UserProgress progress )
		{
			var dailyDealProgress = progress.dailyDealProgress;
			var purchases = dailyDealProgress.dailyDealPurchases;

			var dealAlreadyAdded = !purchases.Exists( ( d ) => d.dealId == _purchase.dealId &&
			                                                 d.transactionId == _purchase.transactionId );

			if ( dealAlreadyAdded )
			{
				dailyDealProgress.dailyDealPurchases.Add( _purchase );	
			}
		}
	}
}
