/*
 * Serializable pairing of one tier with the sprites shown for its default, active and used states.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{
    [Serializable]
    public class CoffeeRushTierIcons
    {
        public CoffeeRushConfig.Tier tier;

        public Sprite defaultIcon;
        public Sprite activeIcon;
        public Sprite usedIcon;
    }
}
