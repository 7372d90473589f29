/*
 * Inverts the adjacency search, so a bubble passes only when no neighbor satisfies GetFilterCheck.
 */
namespace fenlevio.gameplay
{
  public abstract class BaseNotAdjacentFilter : BaseAdjacentFilter {
    protected override bool Predicate(BubbleData bubbleData)
    {
      return !base.Predicate(bubbleData);
    }
  }
}
