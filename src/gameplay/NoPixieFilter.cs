/*
 * Passes only bubbles that carry no pixie; any bubble with a pixie is excluded.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class NoPixieFilter : BaseFilter<BubbleData>
  {
    protected override bool Predicate(BubbleData bubbleData)
    {
      return bubbleData.pixie == null;
    }
  }
}
