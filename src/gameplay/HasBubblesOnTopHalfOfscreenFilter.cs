/*
 * Keeps only bubble color entries whose GetBubblesTopHalfOfscreen count is above zero.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class HasBubblesOnTopHalfOfscreenFilter : BaseFilter<BubbleColorInfo>
    {
        protected override bool Predicate(BubbleColorInfo value)
        {
            return value.GetBubblesTopHalfOfscreen() > 0;
        }
    }
}
