/*
 * Passes only bubbles whose color is not Black, and turns off the inherited
 * isPreventingEmptyResult flag.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class NotBlackFilter : BaseFilter<BubbleData>
  {
    public NotBlackFilter()
    {
      isPreventingEmptyResult = false;
    }

    protected override bool Predicate(BubbleData bubbleData)
    {
      return bubbleData.color != BubbleColor.Black;
    }
  }
}
