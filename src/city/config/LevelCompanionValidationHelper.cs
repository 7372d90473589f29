/*
 * Decides whether a power-up type is allowed in a numbered city, and whether a node path's level
 * may run without a companion, using fixed numeric thresholds and no shared state.
 */
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.city.config
{
    public static class LevelCompanionValidationHelper
    {
        /// <summary>
        /// Each case sets a minimum city, so a power-up stays allowed in every later city once
        /// unlocked.
        /// </summary>
        public static bool IsPowerUpValidInCity(int city, PowerUpType powerUpType)
        {
            switch (powerUpType)
            {
                case PowerUpType.None:
                    return false;
                
                case PowerUpType.Firecracker:
                case PowerUpType.Bomb:
                case PowerUpType.JumpingBomb:
                    return city >= 1;
                
                case PowerUpType.FireBomb:
                    return city >= 3;

                // City 1 is the one exception below 7, so city 4 returns false while cities 1 and
                // 9 return true.
                case PowerUpType.SuppressSpawn:
                    return city >= 7 || city == 1;

                case PowerUpType.ColorSplash:
                    return city >= 7;
                
                case PowerUpType.Arrow:
                    return city >= 12;

                // Any type without a case logs an error and is treated as not allowed.
                default:
                    Debug.LogError("No power-up validation for power up (pls tell engineer): " + powerUpType);
                    return false;
            }
        }

        /// <summary>
        /// True only for city 1, branch 1, levels 1 through 10 inclusive.
        /// </summary>
        public static bool IsLevelWithoutCompanionValid(NodePath nodePath)
        {
            return nodePath.city == 1 && nodePath.branch == 1 && nodePath.level >= 1 && nodePath.level <= 10;
        }
    }
}
