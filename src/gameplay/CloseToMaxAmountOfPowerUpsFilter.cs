/*
 * Passes a bubble when the number of power-ups counted by a recursive walk over neighbor links,
 * within the configured grid distance, is between one and the maximum.
 */
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class CloseToMaxAmountOfPowerUpsFilter : BaseFilter<BubbleData>
  {
    readonly int _gridDistanceToCheck;
    readonly int _maxAmount;

		public CloseToMaxAmountOfPowerUpsFilter(int maxAmount, int gridDistanceToCheck)
    {
      _maxAmount = maxAmount;
      _gridDistanceToCheck = gridDistanceToCheck;
    }

    protected override bool Predicate (BubbleData bubbleData)
    {
        // A distance of 1 gives range 0, so only direct neighbors are examined and the count is at
        // most one; a distance of 2 also walks the neighbors of neighbors.
        int amountPowerUps = CountPowerUpNearby(bubbleData.GridNodeData, _gridDistanceToCheck - 1);
        return (0 < amountPowerUps && amountPowerUps <= _maxAmount);
    }

    private static int CountPowerUpNearby(GridNodeData nodeData, int rangeToCheck) {
      int result = 0;
      foreach (var adjacentNode in nodeData.adjacentNodes) {
        if (adjacentNode.BubbleData != null) {
          var hasPowerUp = (adjacentNode.BubbleData.powerUp != null);
          if (hasPowerUp) {
            result++;
            // The first power-up found on a level adds one and ends that node's scan, so the
            // remaining neighbors of the same node are not visited.
            break;
          }
        }

        if (rangeToCheck > 0) {
          result += CountPowerUpNearby(adjacentNode, rangeToCheck - 1);
        }
      }

      return result;
    }
  }
}
