/*
 * Passes a bubble when its grid node has no golem, or when that golem is open.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class NotClosedGolemFilter : BaseFilter<BubbleData>
  {
    protected override bool Predicate (BubbleData bubble)
    {
      return (bubble.GridNodeData.golemData == null || bubble.GridNodeData.golemData.isOpen);
    }
  }
}
