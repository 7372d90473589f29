/*
 * Passes bubbles that are not sometimes-fixed, plus sometimes-fixed bubbles that hold a pigeon
 * house.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class NotSometimesFixedExceptPigeonHousesFilter : BaseFilter<BubbleData>
  {
    protected override bool Predicate(BubbleData bubbleData)
    {
      return !bubbleData.IsSometimesFixed || bubbleData.pigeonHouse != null;
    }
  }
}
