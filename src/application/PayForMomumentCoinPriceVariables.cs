/*
 * Serializable coefficients for a coin price: a multiplier, a resource coefficient and one power
 * per resource rarity.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{
    [Serializable]
    public class PayForMomumentCoinPriceVariables
    {
        public float multiplicator;
        public float resourceCoefficient;
        public float commonResourcePower;
        public float rareResourcesPower;
        public float epicResourcesPower;
    }
}
