/*
 * Keeps only bubbles that carry no hinge of their own.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class NoHingeFilter : BaseSpawnPowerUpFilter
    {
        protected override bool Filter(BubbleData bubbleData)
        {
            return bubbleData.hinge == null;
        }
    }
}
