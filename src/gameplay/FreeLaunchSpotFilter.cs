/*
 * Passes bubbles that the bubbles engine reports as having free space toward the top-left or the
 * top-right, and records each passing bubble under every direction that is free.
 * FoundBubbleWithFreeDirectionAt answers from those records, so it only knows about bubbles that
 * Predicate has already evaluated.
 */
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class FreeLaunchSpotFilter : BaseFilter<BubbleData>
  {
    private readonly IBubblesEngine _bubblesEngine;
    private readonly List<BubbleData> _validBubblesTL = new List<BubbleData>();
    private readonly List<BubbleData> _validBubblesTR = new List<BubbleData>();

    public FreeLaunchSpotFilter(IBubblesEngine bubblesEngine)
    {
      _bubblesEngine = bubblesEngine;
    }

    public bool FoundBubbleWithFreeDirectionAt(BubbleData bubble, PowerUpSpawningDirection direction)
    {
      bool result = false;
      // Directions other than TopLeft and TopRight leave the result false.
      switch (direction) {
        case PowerUpSpawningDirection.TopLeft:
          result = _validBubblesTL.Contains(bubble);
          break;
        case PowerUpSpawningDirection.TopRight:
          result = _validBubblesTR.Contains(bubble);
          break;
      }
      return result;
    }

    protected override bool Predicate(BubbleData bubbleData)
    {
      bool result = false;

      bool isFreeLaunchSpotTopLeft = _bubblesEngine.CheckFreeSpace(bubbleData, PowerUpSpawningDirection.TopLeft);
      bool isFreeLaunchSpotTopRight = _bubblesEngine.CheckFreeSpace(bubbleData, PowerUpSpawningDirection.TopRight);

      // Both checks run before anything is recorded, so a bubble that is free on both sides is
      // stored in both lists.
      if (isFreeLaunchSpotTopLeft) {
        _validBubblesTL.Add(bubbleData);
        result = true;
      }

      if (isFreeLaunchSpotTopRight) {
        _validBubblesTR.Add(bubbleData);
        result = true;
      }

      return result;
    }
  }
}
