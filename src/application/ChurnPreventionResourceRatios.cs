/*
 * Holds the reward multipliers chosen by churn class: 2 for predicted churners and 1 otherwise.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class ChurnPreventionResourceRatios
    {
        public float churner = 2.0f;
        public float nonChurner = 1.0f;
    }
}
