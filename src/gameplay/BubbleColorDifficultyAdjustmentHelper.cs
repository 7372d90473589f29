/*
 * Randomly removes or adds bubble colours when the difficulty adjustment is nonzero and at least
 * two colours are active. In every other case it returns the caller's own arrays. Negative values
 * take colours away starting from the end of the mask. Positive values turn on inactive colours
 * starting from the beginning. The whole part of the adjustment sets how many colours are sure to
 * change, and the fraction is the chance of one more changing.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.gameplay
{
    public static class BubbleColorDifficultyAdjustmentHelper
    {
        public static void Adjust(float[] probabilities,
            bool[] colorMask,
            out float[] adjustedProbabilities,
            out bool[] adjustedColorMask,
            float bubbleColorDifficultyAdjustment,
            IRandomProvider randomProvider = null)
        {
            // Until a change is needed, the outputs share the caller's arrays. The clones made
            // below keep the inputs untouched once adjustments begin.
            adjustedProbabilities = probabilities;
            adjustedColorMask = colorMask;

            if (bubbleColorDifficultyAdjustment == 0f)
            {
                return;
            }

            //If there only one colour possible, 
            //nothing to do
            var activeColorCounter = 0;
            var firstActiveColor = -1;
            for (int i = 0; i < adjustedColorMask.Length; i++)
            {
                if (adjustedColorMask[i])
                {
                    activeColorCounter++;
                    if (firstActiveColor == -1)
                        firstActiveColor = i;
                }
            }
            if (activeColorCounter < 2) return;

            //else, adjust mask and probabilities
            adjustedProbabilities = (float[]) probabilities.Clone();
            adjustedColorMask = (bool[]) colorMask.Clone();

            // One random draw gates every step. The remaining budget drops by one for each colour
            // visited, so once n is larger than the budget, no later colour changes either.
            var n = randomProvider == null ? Random.value : randomProvider.RandomValue();
            float diffAdjustementAbs = Mathf.Abs(bubbleColorDifficultyAdjustment);

            //We remove colours from the end
            if (bubbleColorDifficultyAdjustment < 0f)
            {
                // The loop stops above firstActiveColor, so that colour always stays. Example:
                // adjustment -1.5 and n 0.7 with four active colours. The last colour sees budget
                // 1.5 and is removed. The next sees 0.5, which is below 0.7, so it stays. After
                // that the budget is spent.
                for (int i = adjustedColorMask.Length - 1; i > firstActiveColor; i--)
                {
                    if (adjustedColorMask[i] && diffAdjustementAbs > 0f)
                    {
                        if (n <= diffAdjustementAbs)
                        {
                            adjustedColorMask[i] = false;
                        }
                        diffAdjustementAbs--;
                    }
                }
            }
            //we add colours from the start
            else if (bubbleColorDifficultyAdjustment > 0f)
            {
                for (int i = 0; i < adjustedColorMask.Length; i++)
                {
                    if (!adjustedColorMask[i] && diffAdjustementAbs > 0f)
                    {
                        if (n <= diffAdjustementAbs)
                        {
                            adjustedColorMask[i] = true;
                            // A newly enabled colour gets weight 1/length, for example 0.2 with
                            // five colours. The other weights are not rescaled.
                            adjustedProbabilities[i] = 1f/adjustedColorMask.Length;
                        }
                        diffAdjustementAbs--;
                    }
                }
            }
        }
    }
}
