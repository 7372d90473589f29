/*
 * Passes only bubbles without a power-up, and turns off the inherited isPreventingEmptyResult flag
 * for this filter.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class NoPowerUpFilter : BaseFilter<BubbleData>
  {
    public NoPowerUpFilter()
    {
      isPreventingEmptyResult = false;
    }

    protected override bool Predicate(BubbleData bubbleData)
    {
      return bubbleData.powerUp == null;
    }
  }
}
