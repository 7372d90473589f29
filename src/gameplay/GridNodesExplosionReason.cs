/*
 * Reasons grid nodes explode, covering falling and shot bubbles, spikes, objectives, power-ups,
 * boosts and other sources.
 */
namespace fenlevio.gameplay
{
    public enum GridNodesExplosionReason
    {
        /// <summary>
        /// None is the zero value; members take implicit values by position, so inserting one in
        /// the middle shifts every later value.
        /// </summary>
        None,
        FallingBubbleExpired,
        ShotBubbleRanOutOfLives,
        ShotToGrid,
        GridOrFallingToGrid,
        FireObjectiveRoomCleared,
        ObjectiveObstacleCleared,
        BombPowerUp,
        FireBombPowerUp,
        FirecreackerPowerUp,
        JumpingBombPowerUp,
        ShotToSpikes,
        GridOrFallingToSpikes,
        RemoveHingeBoost,
        FireballBoost,
        BombRushBoost,
        TurbineFire,
        IntersectionOnSnapToGrid,
        Pixie,
        MiniCannon,
        ArrowPowerUp,
        SpikyBubble,
        EmptyCollectibleDestroyedBySpike,
        BubbleDestroyedBySpike,
        POWER_UP_X_SHAPE,
        POWER_UP_SIMPLE
    }
}
