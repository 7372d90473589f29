/*
 * Ranks bubble color entries by the count from GetNotFixedOffScreen, letting the shared amount
 * ranking filter pick colors by that number.
 */
namespace fenlevio.gameplay
{
    public class NotFixedOffScreenAmountRankingFilter : BaseAmountRankingFilter<BubbleColorInfo>
    {
        public NotFixedOffScreenAmountRankingFilter(ZeroAmountStrategy strategy, int rank)
            : base(strategy, rank)
        {
            
        }

        protected override int GetComparable(BubbleColorInfo element)
        {
            return element.GetNotFixedOffScreen();
        }
    }
}
