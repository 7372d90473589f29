/*
 * Ranks bubble color entries by the count from GetSometimesFixedOnScreen, letting the shared
 * amount ranking filter pick colors by that number.
 */
namespace fenlevio.gameplay
{
    public class SometimesFixedOnScreenAmountRankingFilter : BaseAmountRankingFilter<BubbleColorInfo>
    {
        public SometimesFixedOnScreenAmountRankingFilter(ZeroAmountStrategy strategy, int rank)
            : base(strategy, rank)
        {
            
        }

        protected override int GetComparable(BubbleColorInfo element)
        {
            return element.GetSometimesFixedOnScreen();
        }
    }
}
