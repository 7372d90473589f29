/*
 * Deletes every stored daily deal purchase whose product id matches the given purchase's product
 * id, including the given purchase itself if it is in the list.
 */
namespace fenlevio.application
{
    public class RemoveDailyDealPurchasesWithSameProductIdTransaction : 
        BaseProgressTransaction
    {
        private readonly DailyDealPurchase _deal;

        public RemoveDailyDealPurchasesWithSameProductIdTransaction(DailyDealPurchase deal)
        {
            _deal = deal;
        }

        public override void Execute(UserProgress progress)
        {
            var dailyDealProgress = progress.dailyDealProgress;
            dailyDealProgress.dailyDealPurchases.RemoveAll(d => d.productId == _deal.productId);
        }
    }
}
