using UnityEngine;

namespace Reusables.Random
{
    /// <summary>
    /// Small, fast pseudo-random helper with one shared state for the whole process. It keeps no
    /// lock, and consecutive calls step the same sequence.
    /// </summary>
    public static class XorShiftRandom
    {
        /// <summary>
        /// Seeded once from Unity's generator in 1..int.MaxValue-1. Zero is excluded because a zero
        /// state would keep producing zero.
        /// </summary>
        private static int _state = UnityEngine.Random.Range(1, int.MaxValue);

        private static int xorshift32()
        {
            // Algorithm "xor" from page 4 in:
            // http://www.jstatsoft.org/v08/i14/paper
            var x = _state;

            x ^= x << 13;  // Exclusive or (xor) with logical left shift by 13
            x ^= x >> 17;  // Exclusive or (xor) with arithmetic right shift by 17
            x ^= x << 5;   // Exclusive or (xor) with logical left shift by 5

            _state = x;

            return x;
        }

        public static int Range(int min, int maxExclusive)
        {
            // Spans of one value or less, including max <= min, return min without advancing the
            // state. For example, Range(3, 4) is always 3.
            if (maxExclusive - 1 <= min)
                return min;

            int maxMinDiff = maxExclusive - min;

            var xorShift = xorshift32();
            if (xorShift < 0)
                xorShift *= -1;
            var absoluteState = xorShift; // state can be negative also
            // Example: Range(10, 15) gives maxMinDiff 5. A state of 123 gives 123 % 5 = 3, so the
            // result is 13.
            var result = absoluteState % maxMinDiff;
            result += min;

            return result;
        }
    }
}
