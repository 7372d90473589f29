/*
 * Passes a bubble when any node reachable within the configured grid distance, following neighbor
 * links, holds a bubble with a power-up.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class CloseToPowerUpFilter : BaseFilter<BubbleData>
  {
    readonly int _gridDistanceToCheck;

    public CloseToPowerUpFilter(int gridDistanceToCheck)
    {
      _gridDistanceToCheck = gridDistanceToCheck;
    }

    protected override bool Predicate (BubbleData bubbleData)
    {
      // A distance of 1 checks only direct neighbors; each extra step lets HasPowerUpNearby
      // recurse one level deeper.
      return HasPowerUpNearby(bubbleData.GridNodeData, _gridDistanceToCheck - 1);
    }

    private static bool HasPowerUpNearby(GridNodeData nodeData, int rangeToCheck) {
      bool result = false;
      foreach (var adjacentNode in nodeData.adjacentNodes) {
        if (adjacentNode.BubbleData != null) {
          var hasPowerUp = (adjacentNode.BubbleData.powerUp != null);
          if (hasPowerUp) {
            result = true;
            break;
          }
        }

        // Once a hit is found, no further recursion starts.
        if (!result && rangeToCheck > 0) {
          result = HasPowerUpNearby(adjacentNode, rangeToCheck - 1);
        }
      }

      return result;
    }
  }
}
