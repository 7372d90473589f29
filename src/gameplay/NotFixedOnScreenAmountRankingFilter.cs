/*
 * Ranks bubble color entries by the count from GetNotFixedOnScreen, letting the shared amount
 * ranking filter pick colors by that number.
 */
namespace fenlevio.gameplay
{
    public class NotFixedOnScreenAmountRankingFilter : BaseAmountRankingFilter<BubbleColorInfo>
    {
        public NotFixedOnScreenAmountRankingFilter(ZeroAmountStrategy strategy, int rank)
            : base(strategy, rank)
        {
            
        }

        protected override int GetComparable(BubbleColorInfo element)
        {
            return element.GetNotFixedOnScreen();
        }
    }
}
