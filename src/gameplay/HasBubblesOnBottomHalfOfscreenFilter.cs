/*
 * Keeps only bubble color entries whose count from GetBubblesBottomHalfOfscreen is above zero.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
    public  class  HasBubblesOnBottomHalfOfscreenFilter: BaseFilter<BubbleColorInfo>
    {
        protected override bool Predicate(BubbleColorInfo value)
        {
            return value.GetBubblesBottomHalfOfscreen() > 0;
        }
    }
}
