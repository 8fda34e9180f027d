using System;
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Algorithms over collections.
    /// </summary>
    public static class Algorithms
    {
        /// <summary>Returns a sorted copy of the items.</summary>
        public static T[] Sort<T>(IEnumerable<T> collection)
        {
            T[] array = collection.ToArray();
            Array.Sort(array, Comparer<T>.Default);
            return array;
        }

        /// <summary>Removes items equal to the one before them, so a sorted collection keeps one of each.</summary>
        public static IEnumerable<T> RemoveDuplicates<T>(IEnumerable<T> collection)
        {
            var comparer = EqualityComparer<T>.Default;
            bool bFirst = true;
            T previous = default(T);
            foreach (T item in collection)
            {
                if (bFirst || !comparer.Equals(previous, item))
                    yield return item;
                previous = item;
                bFirst = false;
            }
        }

        /// <summary>Returns the items of each collection in turn.</summary>
        public static IEnumerable<T> Concatenate<T>(params IEnumerable<T>[] collections)
        {
            return collections.SelectMany(x => x);
        }

        /// <summary>Returns the items that match the predicate.</summary>
        public static IEnumerable<T> FindWhere<T>(IEnumerable<T> collection, Predicate<T> predicate)
        {
            return collection.Where(x => predicate(x));
        }

        /// <summary>Returns the items with every item equal to <paramref name="itemFind"/> replaced.</summary>
        public static IEnumerable<T> Replace<T>(IEnumerable<T> collection, T itemFind, T replaceWith)
        {
            var comparer = EqualityComparer<T>.Default;
            return collection.Select(x => comparer.Equals(x, itemFind) ? replaceWith : x);
        }

        /// <summary>Returns the index of the first item equal to <paramref name="item"/>, or -1.</summary>
        public static int FirstIndexOf<T>(IEnumerable<T> collection, T item)
        {
            var comparer = EqualityComparer<T>.Default;
            return FindFirstIndexWhere(collection, x => comparer.Equals(x, item));
        }

        /// <summary>Returns the index of the first item that matches the predicate, or -1.</summary>
        public static int FindFirstIndexWhere<T>(IEnumerable<T> collection, Predicate<T> predicate)
        {
            int nIndex = 0;
            foreach (T item in collection)
            {
                if (predicate(item))
                    return nIndex;
                nIndex++;
            }
            return -1;
        }

        /// <summary>
        /// Searches a list sorted by <paramref name="comparison"/>. Returns how many items equal <paramref name="item"/>;
        /// <paramref name="index"/> is the first of them, or where the item would be inserted when there are none.
        /// </summary>
        public static int BinarySearch<T>(IList<T> list, T item, Comparison<T> comparison, out int index)
        {
            return Sytato.Utility.ListUtility.BinarySearchForKey(list, item, comparison.Invoke, out index);
        }

        /// <summary>As the <see cref="Comparison{T}"/> overload.</summary>
        public static int BinarySearch<T>(IList<T> list, T item, IComparer<T> comparer, out int index)
        {
            return BinarySearch(list, item, comparer.Compare, out index);
        }
    }
}
