/*
 * Ranks bubble color entries by the count from GetBubblesOnScreen, letting the shared amount
 * ranking filter pick colors by that number.
 */
namespace fenlevio.gameplay
{
    public class BubblesOnScreenAmountRankingFilter : BaseAmountRankingFilter<BubbleColorInfo>
    {
        public BubblesOnScreenAmountRankingFilter(ZeroAmountStrategy strategy, int rank)
            : base(strategy, rank)
        {
            
        }

        protected override int GetComparable(BubbleColorInfo element)
        {
            return element.GetBubblesOnScreen();
        }
    }
}
