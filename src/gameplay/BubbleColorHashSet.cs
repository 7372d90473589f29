/*
 * Stores a set of bubble colors as bits in one unsigned integer, with the color's enum value
 * giving the bit index. The set operations, equality and enumeration are bit operations on that
 * mask. The static constructor insists on exactly eight colors, which RandomElement's stepping
 * scheme needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class BubbleColorHashSet : IEnumerable<BubbleColor>
    {
        private uint _bitMask = 0;
        
        private static readonly int _numElements;

        static BubbleColorHashSet()
        {
            // If this check throws, the type cannot be initialized, so any use of the class fails.
            _numElements = EnumUtils.GetValues<BubbleColor>().Count;
            if (_numElements != 8)
            {
                throw new UnityException("_numElements changed. We assume it is 8 for RandomElement");
            }
        }

        public BubbleColorHashSet() {}
        public BubbleColorHashSet(BubbleColorHashSet other)
        {
            _bitMask = other._bitMask;
        }

        public void Clear() 
        {
            _bitMask = 0;
        }

        public void Add(BubbleColor color)
        {
            _bitMask |= (1u << (int)color);
        }
        
        public void Remove(BubbleColor color)
        {
            _bitMask &= ~(1u << (int)color);
        }

        public bool Contains(BubbleColor color) {
            return ((_bitMask & (1u << (int)color)) != 0);
        }

        public bool HasAny() 
        {
            return _bitMask != 0;
        }

        public bool IsEqualTo(BubbleColorHashSet other) {
            return _bitMask == other._bitMask;
        }

        public IEnumerator<BubbleColor> GetEnumerator()
        {
            // Iterator code runs lazily, so this snapshot is taken on the first MoveNext. A change
            // to the mask between yields is detected on the next step.
            uint bitMaskBefore = _bitMask;
            for (int i = 0; i < _numElements; i++)
            {
                if (i > 0 && bitMaskBefore != _bitMask)
                {
                    throw new InvalidOperationException("BubbleColorHashSet was modified while being iterated on");
                }

                var color = (BubbleColor)i;
                if (Contains(color))
                {
                    yield return color;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The selector is called for all eight colors, including ones not in the set.
        /// </summary>
        public void RemoveWhere(Func<BubbleColor, bool> selector)
        {
            for (int i = 0; i < _numElements; i++)
            {
                var color = (BubbleColor)i;
                if (selector(color)) {
                    Remove(color);
                }
            }
        }

        /// <summary>
        /// Picks a random start index and a random odd step of 1, 3 or 5. An odd step is coprime
        /// with 8, so eight steps visit every index exactly once. For example, k=6 and p=3 visit 6,
        /// 1, 4, 7, 2, 5, 0, 3. The first member met is returned. The final throw cannot be reached
        /// once the empty check has passed.
        /// </summary>
        public BubbleColor RandomElement()
        {
            if (!HasAny())
            {
                throw new UnityException("Cannot get random element from empty BubbleColorHashSet");
            }

            // Two invariants: _numElements is always 8, and has to be power of two
            // Generate a random number between 0 and numElements
            int k = UnityEngine.Random.Range(0, _numElements);
            // Use Hull-Dobell theorem to generate pseudo-random step size between 0 and numElements
            int p = UnityEngine.Random.Range(0, 3) * 2 + 1;

            for (int i = 0; i < _numElements; i++)
            {
                var color = (BubbleColor)k;

                if (Contains(color))
                {
                    return color;
                }

                k = (k + p) % _numElements;
            }

            throw new UnityException("Failed to get RandomElement");
        }

        /// <summary>
        /// Members are joined with ", " in the order EnumUtils returns the values. An empty set
        /// gives an empty string.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;

            List<BubbleColor> colors = EnumUtils.GetValues<BubbleColor>();
            for (int i = 0; i < colors.Count; i++)
            {
                BubbleColor color = colors[i];
                if (this.Contains(color))
                {
                    if (result.Length > 0)
                    {
                        result += ", ";
                    }

                    result += color.ToString();                            
                }
            }
            return result;
        }
    }
}
