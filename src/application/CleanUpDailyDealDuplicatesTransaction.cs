/*
 * Removes duplicate daily deal purchases. It keeps the first entry for each combination of dealId,
 * transactionId and purchaseTime, in the original order, and replaces the stored list with the
 * filtered one.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
	public class CleanUpDailyDealDuplicatesTransaction : BaseProgressTransaction
	{
		public CleanUpDailyDealDuplicatesTransaction()
		{
		}

		public override void Execute( UserProgress progress )
		{
			var duplicatesDictionary = new List<DailyDealPurchase>();
			var dailyDealProgress = progress.dailyDealProgress;
			var iterationList = dailyDealProgress.dailyDealPurchases;

			for (int i = 0; i < iterationList.Count; i++)
			{
				var purchase = iterationList[i];
				
				// A match also needs an equal purchaseTime, which makes this check stricter than
				// the one in AddDailyDealPurchaseTransaction.
				var dealAlreadyAdded = duplicatesDictionary.Exists( 
					( d ) => d.dealId == purchase.dealId &&
					         d.transactionId == purchase.transactionId &&
					         d.purchaseTime == purchase.purchaseTime );
				
				if ( !dealAlreadyAdded )
				{
					duplicatesDictionary.Add( purchase );
				}
			}

			dailyDealProgress.dailyDealPurchases = duplicatesDictionary;
		}
	}
}
