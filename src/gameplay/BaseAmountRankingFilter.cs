/*
 * Ranks elements by an integer that subclasses supply and keeps only those at one target rank.
 * Execute sorts the list from high to low and gives equal values the same dense rank, starting at
 * 0. When zero values reach the target rank, it may move the target. Predicate then compares each
 * element's stored rank with the target. Both the rank map and the target are instance state. An
 * element must be ranked by Execute before Predicate looks it up, and Dictionary.Add throws if the
 * same element is ranked twice.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
namespace fenlevio.gameplay
{
    public abstract class BaseAmountRankingFilter<T> : BaseFilter<T>
        where T : class
    {
        private int _rank;
        private int _highestRank;
        private readonly Dictionary<T, int> _elementToRank;
        private readonly ZeroAmountStrategy _strategy;

        protected abstract int GetComparable(T element);

        protected BaseAmountRankingFilter(ZeroAmountStrategy strategy, int rank)
        {
            _rank = rank;
            _elementToRank = new Dictionary<T, int>();
            _strategy = strategy;
        }

        protected override List<T> Execute(List<T> list)
        {
            list.Sort((x, y) => GetComparable(y).CompareTo(GetComparable(x)));

            var previousRank = -1;
            T previous = null;

            for (int i = 0; i < list.Count; i++)
            {
                var current = list[i];
                var comparable = GetComparable(current);
                if (previous == null || !comparable.Equals(GetComparable(previous)))
                {
                    ++previousRank;
                }

                // With values 5, 3, 0 and target rank 2, the 0 gets rank 2. FallbackToNonZero
                // moves the target to 1, which picks the 3. FallbackToHighestRank moves it to 0,
                // which picks the 5.
                if (comparable == 0 && previousRank <= _rank && previous != null)
                {
                    if (_strategy == ZeroAmountStrategy.FallbackToNonZero || previousRank == 0)
                    {
                        _rank = previousRank - 1;
                        //previousRank remains
                    }
                    else if (_strategy == ZeroAmountStrategy.FallbackToHighestRank)
                    {
                        _rank = 0;
                    }
                }

                _elementToRank.Add(current, previousRank);
                previous = current;
            }

            return base.Execute(list);
        }

        protected override bool Predicate(T value)
        {
            var comparable = GetComparable(value);
            var isZero = comparable == 0;
            // DontAllowZero drops zero entries even when their rank matches the target.
            var hasZeroAndDontallowZeroStrategy = isZero && _strategy == ZeroAmountStrategy.DontAllowZero;
            var hasSameRank = _elementToRank[value] == _rank;

            return !hasZeroAndDontallowZeroStrategy && hasSameRank;
        }
    }
}
