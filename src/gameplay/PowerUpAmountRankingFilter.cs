/*
 * Ranks bubble color entries by the count from GetPowerUpsAttached, so the shared ranking filter
 * picks colors by that number.
 */
namespace fenlevio.gameplay
{
    public class PowerUpAmountRankingFilter : BaseAmountRankingFilter<BubbleColorInfo>
    {
        public PowerUpAmountRankingFilter(ZeroAmountStrategy strategy, int rank)
            : base(strategy, rank)
        {
            
        }

        protected override int GetComparable(BubbleColorInfo element)
        {
            return element.GetPowerUpsAttached();
        }
    }
}
