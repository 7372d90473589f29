/*
 * Ranks bubble color entries by their biggestColorGroup field, so the shared amount ranking filter
 * picks colors by that size.
 */
namespace fenlevio.gameplay
{
    public class BiggestGroupAmountRankingFilter : BaseAmountRankingFilter<BubbleColorInfo>
    {
        public BiggestGroupAmountRankingFilter(ZeroAmountStrategy strategy, int rank)
            : base(strategy, rank)
        {
            
        }

        protected override int GetComparable(BubbleColorInfo element)
        {
            return element.biggestColorGroup;
        }
    }
}
