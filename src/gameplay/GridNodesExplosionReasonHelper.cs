/*
 * Classifies grid explosion reasons with static checks: which reasons advance a combo index, which
 * add to a combo count, which keep a chain going, and which are power-ups. The index check reuses
 * the power-up check, so adding a reason to the power-up check also changes the index check.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public static class GridNodesExplosionReasonHelper
    {
        public static bool IsValidReasonForComboIndexIncrement(GridNodesExplosionReason explosionReason)
        {
            return ((explosionReason == GridNodesExplosionReason.ShotToGrid) ||
                   (explosionReason == GridNodesExplosionReason.GridOrFallingToGrid) ||
                   (explosionReason == GridNodesExplosionReason.BombRushBoost) ||
                   (IsReasonAPowerUp(explosionReason)));
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the fixed-bubble test applies only to
        /// ObjectiveObstacleCleared. The other listed reasons pass regardless, and the node list is
        /// read only in that case. FireBombPowerUp is absent here even though it counts as a
        /// power-up.
        /// </summary>
        public static bool IsValidReasonForComboCountIncrement(List<GridNodeData> gridNodesData, GridNodesExplosionReason explosionReason)
        {
            return (explosionReason == GridNodesExplosionReason.GridOrFallingToGrid ||
                   (explosionReason == GridNodesExplosionReason.BombPowerUp) ||
                   (explosionReason == GridNodesExplosionReason.FirecreackerPowerUp) ||
                   (explosionReason == GridNodesExplosionReason.JumpingBombPowerUp) ||
                   (explosionReason == GridNodesExplosionReason.MiniCannon) ||
                   (explosionReason == GridNodesExplosionReason.ObjectiveObstacleCleared) && IsFixed(gridNodesData));
        }

        /// <summary>
        /// True when at least one node has bubble data marked fixed; an empty list gives false.
        /// </summary>
        private static bool IsFixed(List<GridNodeData> gridNodesData)
        {
            return gridNodesData.Exists(g => g.BubbleData != null && g.BubbleData.IsFixed);
        }

        /// <summary>
        /// Every reason except the three listed continues the chain.
        /// </summary>
        public static bool IsChainContinuingReason(GridNodesExplosionReason explosionReason)
        {
            return (explosionReason != GridNodesExplosionReason.FallingBubbleExpired &&
                    explosionReason != GridNodesExplosionReason.ShotBubbleRanOutOfLives &&
                    explosionReason != GridNodesExplosionReason.ShotToSpikes);
        }

        public static bool IsReasonAPowerUp(GridNodesExplosionReason explosionReason)
        {
            return ((explosionReason == GridNodesExplosionReason.BombPowerUp) ||
                    (explosionReason == GridNodesExplosionReason.JumpingBombPowerUp) ||
                    (explosionReason == GridNodesExplosionReason.FirecreackerPowerUp) ||
                    (explosionReason == GridNodesExplosionReason.FireBombPowerUp));
        }
    }
}
