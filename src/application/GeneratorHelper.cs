/*
 * Makes deterministic pseudo-random picks from lists. Xorshift32 scrambles an int seed, and the
 * draw methods turn it into list positions, so equal seeds and equal lists give equal picks.
 */
using System.Collections.Generic;
using System;

namespace fenlevio.application
{
    public static class GeneratorHelper
    {
        public static int Xorshift32(int input)
        {
            var x32 = input;
            // These are signed int shifts, so the right shift copies the sign bit; a zero input
            // stays zero.
            x32 ^= x32 << 13;
            x32 ^= x32 >> 17;
            x32 ^= x32 << 5;
            return x32;
        }

        public static List<T> DrawWithoutDuplicates<T>(int n, List<T> input, int seed)
        {
            if (n > input.Count)
                n = input.Count;

            List<T> results = new List<T>(n);

            seed = Xorshift32(seed);
            int inputCount = input.Count;
            // A random rotation of the list. Picks then follow list order starting from this
            // offset and wrap at the end.
            int stride = Math.Abs(seed) % inputCount; // 0..inputCount-1

            int runningIndex = 0;
            results.Add(input[(runningIndex + stride) % inputCount]);

            for (int i = 1; i < n; ++i)
            {
                // Items left from the current position minus the picks still owed. A step of at
                // most available-1 always leaves room for them, and since indices only increase,
                // nothing repeats. With 10 items and n = 6, available is 5 after the first pick,
                // so the step is 1 to 4.
                int available = (inputCount - runningIndex) - (n - i);

                // exactly one available item means we don't need randomness to know which one is next
                if (available < 2)
                {
                    runningIndex += 1;
                }
                else
                {
                    seed = Xorshift32(seed);
                    int shift = 1 + (Math.Abs(seed) % (available - 1)); // 1..available-1
                    runningIndex += shift;
                }

                results.Add(input[(runningIndex + stride) % inputCount]);
            }

            return results;
        }

        /// <summary>
        /// Returns the same item as the first pick of DrawWithoutDuplicates for the same seed.
        /// </summary>
        public static T DrawFirst<T>(List<T> input, int seed)
        {
            seed = Xorshift32(seed);
            int inputCount = input.Count;
            int stride = Math.Abs(seed) % inputCount; // 0..inputCount-1
            int runningIndex = 0;
            return input[(runningIndex + stride) % inputCount];
        }
    }
}
