/*
 * Holds the logistic coefficients (B), centres (M) and divisors (D) for the monument churn
 * prediction. Each index pairs with one feature.
 */
using System;

namespace fenlevio.application
{
    [Serializable]
    public class Level40MonumentConfig
    {
        public float B0 = 0.30998597f;
        public float B1 = 0;
        public float B2 = 4.9950476f;
        public float B3 = -2.9918776f;

        public float M1 = 0;
        public float M2 = 3267.0593f;
        public float M3 = 7.02424f;

        public float D1 = 1;
        public float D2 = 8887f;
        public float D3 = 50f;

        /// <summary>
        /// The prevention command returns this value for players predicted to churn.
        /// </summary>
        public float bubbleColorDifficultyAdjustment = -1f;

        public ChurnPreventionResourceRatios churnPreventionResourceRatios = new ChurnPreventionResourceRatios();
    }
}
