/*
 * Holds a boost type, whether that boost is unlocked, and the level number that unlocks it.
 */
using UnityEngine;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public struct BoostProductInfo
    {
        public BoostType boostType;
        public bool isUnlocked;
        public int unlockLevel;
    }
}
