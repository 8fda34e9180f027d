using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// provides safe ordered merging with handling of duplicates
    /// note that this sorts for you if you have not already sorted your lists. this sort uses the comparer you provide.
    /// </summary>
    public class MergeUtility
    {
        /// <summary>Merges two enumerables.</summary>
        /// <typeparam name="T">The item type of the enumerables.</typeparam>
        /// <param name="mergeOption">The merge option describing how to merge the items.</param>
        /// <param name="first">The first enumerable.</param>
        /// <param name="second">The second enumerable.</param>
        /// <param name="comparer">The comparer determining order of the input items and the output items.</param>
        /// <param name="mergeItemsBehavior">A callback defining how to merge two enumerable items.</param>
        /// <returns>The merged items as a list.</returns>
        public static List<T> Merge<T>(MergeOption mergeOption, IEnumerable<T> first, IEnumerable<T> second, IComparer<T> comparer, Func<T, T, T> mergeItemsBehavior)
        {
            // Parse the behaviors.
            bool fAddFirst, fAddEqual, fAddSecond;
            // Each option selects which of three cases is output: items only in first, equal pairs
            // merged, and items only in second. Any other value throws.
            switch (mergeOption)
            {
                case MergeOption.Union:
                    fAddFirst = true;
                    fAddEqual = true;
                    fAddSecond = true;
                    break;

                case MergeOption.Intersection:
                    fAddFirst = false;
                    fAddEqual = true;
                    fAddSecond = false;
                    break;

                case MergeOption.Difference:
                    fAddFirst = true;
                    fAddEqual = false;
                    fAddSecond = false;
                    break;

                case MergeOption.SymmetricDifference:
                    fAddFirst = true;
                    fAddEqual = false;
                    fAddSecond = true;
                    break;

                default:
                    throw new ArgumentException();
            }

            // Add each list to a view with a cached enumerator
            List<T> viewFirst = first.ToList();
            viewFirst.Sort(comparer);
            List<T> viewSecond = second.ToList();
            viewSecond.Sort(comparer);
            var innerEnumeratorFirst = new EnumeratorCache<T>(viewFirst.GetEnumerator());
            var innerEnumeratorSecond = new EnumeratorCache<T>(viewSecond.GetEnumerator());

            // Merge the two enumerables
            var merged = new List<T>();
            while (innerEnumeratorFirst.HasCurrent && innerEnumeratorSecond.HasCurrent)
            {
                // Standard sorted merge. The smaller side is advanced, and equal items advance
                // both and go through mergeItemsBehavior. Example: Union of [1,2] and [2,3] gives
                // 1, merge(2,2), 3.
                int iCompare = comparer.Compare(innerEnumeratorFirst.Current, innerEnumeratorSecond.Current);
                if (iCompare < 0)
                {
                    // Add the item from the first list only.
                    if (fAddFirst)
                    {
                        merged.Add(innerEnumeratorFirst.Current);
                    }

                    // Move to the next item in the first list.
                    innerEnumeratorFirst.MoveNext();
                }
                else if (iCompare == 0)
                {
                    // Add the item parsed from merging items from both lists.
                    if (fAddEqual)
                    {
                        merged.Add(mergeItemsBehavior(innerEnumeratorFirst.Current, innerEnumeratorSecond.Current));
                    }

                    // Move to the next items in both lists.
                    innerEnumeratorFirst.MoveNext();
                    innerEnumeratorSecond.MoveNext();
                }
                else
                {
                    // Add the item from the second list only.
                    if (fAddSecond)
                    {
                        merged.Add(innerEnumeratorSecond.Current);
                    }

                    // Move to the next item in the second list.
                    innerEnumeratorSecond.MoveNext();
                }
            }

            // Add any remaining items
            while (innerEnumeratorFirst.HasCurrent)
            {
                if (fAddFirst)
                {
                    merged.Add(innerEnumeratorFirst.Current);
                }

                innerEnumeratorFirst.MoveNext();
            }

            while (innerEnumeratorSecond.HasCurrent)
            {
                if (fAddSecond)
                {
                    merged.Add(innerEnumeratorSecond.Current);
                }

                innerEnumeratorSecond.MoveNext();
            }

            // Close the inner enumerators
            innerEnumeratorFirst.Dispose();
            innerEnumeratorSecond.Dispose();

            return merged;
        }

        /// <summary>
        /// Wraps an enumerator so that the end-of-sequence state can be read repeatedly. The
        /// constructor advances to the first item.
        /// </summary>
        private class EnumeratorCache<T> : IDisposable
        {
            private readonly IEnumerator<T> m_enumerator;
            private bool m_bHasCurrent;

            public EnumeratorCache(IEnumerator<T> enumerator)
            {
                m_enumerator = enumerator;
                MoveNext();
            }

            public bool MoveNext()
            {
                return m_bHasCurrent = m_enumerator.MoveNext();
            }

            public bool HasCurrent
            {
                get
                {
                    return m_bHasCurrent;
                }
            }

            public T Current
            {
                get
                {
                    // Valid only while HasCurrent is true.
                    return m_enumerator.Current;
                }
            }

            public void Dispose()
            {
                m_enumerator.Dispose();
            }
        }
    }

}
