/*
 * Passes a bubble only when its grid node has no shell data.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class NoShellFilter : BaseFilter<BubbleData>
  {
    protected override bool Predicate(BubbleData bubbleData)
    {
      return bubbleData.GridNodeData.shellData == null;
    }
  }
}
