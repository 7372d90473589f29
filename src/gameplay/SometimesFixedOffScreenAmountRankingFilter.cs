/*
 * Ranks bubble color entries by the count from GetSometimesFixedOffScreen, letting the shared
 * amount ranking filter pick colors by that number.
 */
namespace fenlevio.gameplay
{
    public class SometimesFixedOffScreenAmountRankingFilter : BaseAmountRankingFilter<BubbleColorInfo>
    {
        public SometimesFixedOffScreenAmountRankingFilter(ZeroAmountStrategy strategy, int rank)
            : base(strategy, rank)
        {
            
        }

        protected override int GetComparable(BubbleColorInfo element)
        {
            return element.GetSometimesFixedOffScreen();
        }
    }
}
