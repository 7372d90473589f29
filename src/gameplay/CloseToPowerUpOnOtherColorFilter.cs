/*
 * Passes a bubble when a power-up is found within the configured grid distance on a bubble whose
 * color differs from the node it was reached from.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class CloseToPowerUpOnOtherColorFilter : BaseFilter<BubbleData>
  {
    readonly int _gridDistanceToCheck;

    public CloseToPowerUpOnOtherColorFilter(int gridDistanceToCheck)
    {
      _gridDistanceToCheck = gridDistanceToCheck;
    }

    protected override bool Predicate (BubbleData bubbleData)
    {
      return HasPowerUpNearby(bubbleData.GridNodeData, _gridDistanceToCheck - 1);
    }

    private static bool HasPowerUpNearby(GridNodeData nodeData , int rangeToCheck) {
      bool result = false;
      foreach (var adjacentNode in nodeData.adjacentNodes) {
        if (adjacentNode.BubbleData != null) {
          var hasPowerUp = (adjacentNode.BubbleData.powerUp != null);
          // At deeper levels the comparison is against the intermediate node's bubble, not the
          // original one, and an empty intermediate node makes any power-up count as
          // other-colored.
          var hasOtherColor = (nodeData.BubbleData == null || adjacentNode.BubbleData.color != nodeData.BubbleData.color);
          if (hasPowerUp) {
            if (hasOtherColor) {
              result = true;
              break;
            }
          }
        }

        // Once a match is found, no further recursion starts.
        if (!result && rangeToCheck > 0) {
          result = HasPowerUpNearby(adjacentNode, rangeToCheck - 1);
        }
      }

      return result;
    }
  }
}
