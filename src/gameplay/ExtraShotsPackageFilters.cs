/*
 * Builds fixed sets of bubble-colour filters, one set for each combination of three packages and
 * four colour slots. Every method constructs and returns a new array, so each call yields fresh
 * filter instances, and changing one array never affects another. Most filters take a
 * ZeroAmountStrategy and an integer. Three sets also include HasBubblesOnBottomHalfOfscreenFilter,
 * which takes no arguments. The class holds no state, so the methods can be called in any order
 * and as often as needed.
 */
using fenlevio.application;
namespace fenlevio.gameplay
{
    public static class ExtraShotsPackageFilters
    {
        /// <summary>
        /// Package one sets draw only on the on-screen and off-screen amount ranking filters, and
        /// each of them opens with SometimesFixedOnScreenAmountRankingFilter using a different
        /// integer from 0 to 3.
        /// </summary>
        public static BaseFilter<BubbleColorInfo>[] GetPackageOneColorOne()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new SometimesFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0),
                new NotFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.FallbackToHighestRank, 2),
                new NotFixedOffScreenAmountRankingFilter(ZeroAmountStrategy.AllowZero, 0)
            };
        }

        public static BaseFilter<BubbleColorInfo>[] GetPackageOneColorTwo()
        {
            // NotFixedOnScreenAmountRankingFilter appears twice in this set, with two different
            // strategies and integers, so the same filter type can sit in one array more than
            // once.
            return new BaseFilter<BubbleColorInfo>[]
            {new SometimesFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.FallbackToNonZero, 1),
                new NotFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 3),
                new NotFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.FallbackToNonZero, 1)
            };
        }

        public static BaseFilter<BubbleColorInfo>[] GetPackageOneColorThree()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new SometimesFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 2),
                new NotFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.FallbackToHighestRank, 1),
                new SometimesFixedOffScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 1)
            };
        }

        /// <summary>
        /// The only package one set with two filters; it has no off-screen filter.
        /// </summary>
        public static BaseFilter<BubbleColorInfo>[] GetPackageOneColorFour()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new SometimesFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 3),
                new NotFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0)
            };
        }

        /// <summary>
        /// Every package two set uses BiggestGroupAmountRankingFilter, and the first two sets put
        /// the bottom-half filter in front of it.
        /// </summary>
        public static BaseFilter<BubbleColorInfo>[] GetPackageTwoColorOne()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new HasBubblesOnBottomHalfOfscreenFilter(),
                new BiggestGroupAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0),
                new NotFixedOffScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0)
            };
        }

        public static BaseFilter<BubbleColorInfo>[] GetPackageTwoColorTwo()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new HasBubblesOnBottomHalfOfscreenFilter(),
                new BiggestGroupAmountRankingFilter(ZeroAmountStrategy.FallbackToNonZero, 2)
            };
        }

        public static BaseFilter<BubbleColorInfo>[] GetPackageTwoColorThree()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new BiggestGroupAmountRankingFilter(ZeroAmountStrategy.FallbackToHighestRank, 1),
                new NotFixedOffScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 1)
            };
        }

        public static BaseFilter<BubbleColorInfo>[] GetPackageTwoColorFour()
        {
            // The one single-filter set in this class.
            return new BaseFilter<BubbleColorInfo>[]
            {new BiggestGroupAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0)};
        }

        /// <summary>
        /// Every package three set ends with BubblesOnScreenAmountRankingFilter, and the first two
        /// open with PowerUpAmountRankingFilter.
        /// </summary>
        public static BaseFilter<BubbleColorInfo>[] GetPackageThreeColorOne()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new PowerUpAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0),
                new BubblesOnScreenAmountRankingFilter(ZeroAmountStrategy.FallbackToNonZero, 1)
            };
        }

        public static BaseFilter<BubbleColorInfo>[] GetPackageThreeColorTwo()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new PowerUpAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 1),
                new BubblesOnScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0)
            };
        }

        public static BaseFilter<BubbleColorInfo>[] GetPackageThreeColorThree()
        {
            return new BaseFilter<BubbleColorInfo>[]
            {new SometimesFixedOffScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0),
                new BubblesOnScreenAmountRankingFilter(ZeroAmountStrategy.FallbackToNonZero, 5)
            };
        }

        public static BaseFilter<BubbleColorInfo>[] GetPackageThreeColorFour()
        {
            // Here the bottom-half filter sits between two ranking filters instead of opening the
            // array.
            return new BaseFilter<BubbleColorInfo>[]
            {new NotFixedOnScreenAmountRankingFilter(ZeroAmountStrategy.DontAllowZero, 0),
                new HasBubblesOnBottomHalfOfscreenFilter(),
                new BubblesOnScreenAmountRankingFilter(ZeroAmountStrategy.FallbackToNonZero, 5)
            };
        }
    }
}
