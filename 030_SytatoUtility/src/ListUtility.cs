using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Wintellect.PowerCollections;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for lists.
	/// </summary>
	public static class ListUtility
	{
		/// <summary>
		/// Creates a read-only collection of the items.
		/// </summary>
		public static ReadOnlyCollection<T> CreateReadOnlyCollection<T>(params T[] items)
		{
			return new ReadOnlyCollection<T>(items ?? new T[0]);
		}

		/// <summary>
		/// Copies the sequence to a read-only collection.
		/// </summary>
		public static ReadOnlyCollection<T> CreateReadOnlyCollection<T>(this IEnumerable<T> sequence)
		{
			return new ReadOnlyCollection<T>(sequence.ToArray());
		}

		/// <summary>
		/// Wraps the list in a read-only collection.
		/// </summary>
		public static ReadOnlyCollection<T> AsReadOnly<T>(this IList<T> list)
		{
			return list as ReadOnlyCollection<T> ?? new ReadOnlyCollection<T>(list);
		}

		/// <summary>
		/// Wraps the list in a read-only collection.
		/// </summary>
		public static ReadOnlyCollection<T> ReadOnly<T>(this IList<T> list)
		{
			return AsReadOnly(list);
		}

		/// <summary>
		/// A read-only view of the list that converts each item when it is read.
		/// </summary>
		public static ReadOnlyCollection<TResult> AsReadOnly<TSource, TResult>(this IList<TSource> list, Func<TSource, TResult> convert)
		{
			return CreateVirtualList(list.Count, nIndex => convert(list[nIndex]));
		}

		/// <summary>
		/// The collection, or an empty one if it is null.
		/// </summary>
		public static ReadOnlyCollection<T> EmptyIfNull<T>(this ReadOnlyCollection<T> list)
		{
			return list ?? EmptyCollection<T>.Instance;
		}

		/// <summary>
		/// The list, or an empty one if it is null.
		/// </summary>
		public static IList<T> EmptyIfNull<T>(this IList<T> list)
		{
			return list ?? EmptyCollection<T>.Instance;
		}

		/// <summary>
		/// The index of the first item that matches the predicate, or -1.
		/// </summary>
		public static int FindIndex<T>(this IList<T> list, Func<T, bool> predicate)
		{
			for (int nIndex = 0; nIndex < list.Count; nIndex++)
			{
				if (predicate(list[nIndex]))
					return nIndex;
			}
			return -1;
		}

		/// <summary>
		/// Searches a list sorted by key for the items equal to the key.
		/// </summary>
		/// <param name="list">The list, sorted so that compare is ascending.</param>
		/// <param name="key">The key.</param>
		/// <param name="compare">Compares an item to the key.</param>
		/// <param name="index">The index of the first item that is not less than the key.</param>
		/// <returns>The number of items equal to the key (0 if none).</returns>
		public static int BinarySearchForKey<TItem, TKey>(this IList<TItem> list, TKey key, Func<TItem, TKey, int> compare, out int index)
		{
			// Lower bound: the first item not less than the key.
			int nLow = 0;
			int nHigh = list.Count;
			while (nLow < nHigh)
			{
				int nMiddle = nLow + (nHigh - nLow) / 2;
				if (compare(list[nMiddle], key) < 0)
					nLow = nMiddle + 1;
				else
					nHigh = nMiddle;
			}
			index = nLow;

			// Upper bound: the first item greater than the key.
			nHigh = list.Count;
			while (nLow < nHigh)
			{
				int nMiddle = nLow + (nHigh - nLow) / 2;
				if (compare(list[nMiddle], key) <= 0)
					nLow = nMiddle + 1;
				else
					nHigh = nMiddle;
			}
			return nLow - index;
		}

		/// <summary>
		/// Like <see cref="BinarySearchForKey"/>, but scans the list from its start, for lists that compare need not
		/// keep sorted: index is the first item that is not less than the key (or the count), and the result counts
		/// the items equal to the key from there.
		/// </summary>
		public static int LinearSearchForKey<TItem, TKey>(this IList<TItem> list, TKey key, Func<TItem, TKey, int> compare, out int index)
		{
			index = 0;
			while (index < list.Count && compare(list[index], key) < 0)
				index++;
			int nEnd = index;
			while (nEnd < list.Count && compare(list[nEnd], key) == 0)
				nEnd++;
			return nEnd - index;
		}

		/// <summary>
		/// Finds the differences between two lists: each pair is a range of the first list that is replaced
		/// by a range of the second list (either may be empty). Ranges in between are equal.
		/// </summary>
		public static IEnumerable<Pair<IndexRange, IndexRange>> FindDifferences<T>(this IList<T> first, IList<T> second)
		{
			return FindDifferences(first, second, EqualityComparer<T>.Default);
		}

		/// <summary>
		/// Finds the differences between two lists, comparing items with the comparer.
		/// </summary>
		public static IEnumerable<Pair<IndexRange, IndexRange>> FindDifferences<T>(this IList<T> first, IList<T> second, IEqualityComparer<T> comparer)
		{
			comparer = comparer ?? EqualityComparer<T>.Default;

			// The common prefix and suffix are skipped before the longest common subsequence is
			// computed for the rest.
			int nPrefix = 0;
			while (nPrefix < first.Count && nPrefix < second.Count && comparer.Equals(first[nPrefix], second[nPrefix]))
				nPrefix++;
			int nSuffix = 0;
			while (nSuffix < first.Count - nPrefix && nSuffix < second.Count - nPrefix && comparer.Equals(first[first.Count - nSuffix - 1], second[second.Count - nSuffix - 1]))
				nSuffix++;

			int nFirstCount = first.Count - nPrefix - nSuffix;
			int nSecondCount = second.Count - nPrefix - nSuffix;

			// anLengths[i, j] is the length of the longest common subsequence of the tails from i and j.
			int[,] anLengths = new int[nFirstCount + 1, nSecondCount + 1];
			for (int i = nFirstCount - 1; i >= 0; i--)
			{
				for (int j = nSecondCount - 1; j >= 0; j--)
				{
					anLengths[i, j] = comparer.Equals(first[nPrefix + i], second[nPrefix + j]) ?
						anLengths[i + 1, j + 1] + 1 : Math.Max(anLengths[i + 1, j], anLengths[i, j + 1]);
				}
			}

			var listDifferences = new List<Pair<IndexRange, IndexRange>>();
			int nFirst = 0;
			int nSecond = 0;
			int nFirstStart = 0;
			int nSecondStart = 0;
			while (nFirst < nFirstCount || nSecond < nSecondCount)
			{
				if (nFirst < nFirstCount && nSecond < nSecondCount && comparer.Equals(first[nPrefix + nFirst], second[nPrefix + nSecond]))
				{
					AddDifference(listDifferences, nPrefix, nFirstStart, nFirst, nSecondStart, nSecond);
					nFirst++;
					nSecond++;
					nFirstStart = nFirst;
					nSecondStart = nSecond;
				}
				else if (nSecond >= nSecondCount || (nFirst < nFirstCount && anLengths[nFirst + 1, nSecond] >= anLengths[nFirst, nSecond + 1]))
				{
					nFirst++;
				}
				else
				{
					nSecond++;
				}
			}
			AddDifference(listDifferences, nPrefix, nFirstStart, nFirst, nSecondStart, nSecond);
			return listDifferences;
		}

		private static void AddDifference(List<Pair<IndexRange, IndexRange>> listDifferences, int nOffset, int nFirstStart, int nFirstEnd, int nSecondStart, int nSecondEnd)
		{
			if (nFirstEnd > nFirstStart || nSecondEnd > nSecondStart)
			{
				listDifferences.Add(new Pair<IndexRange, IndexRange>(new IndexRange(nOffset + nFirstStart, nFirstEnd - nFirstStart),
					new IndexRange(nOffset + nSecondStart, nSecondEnd - nSecondStart)));
			}
		}

		/// <summary>
		/// Creates a read-only list whose items are computed on demand from their index.
		/// </summary>
		public static ReadOnlyCollection<T> CreateVirtualList<T>(int count, Func<int, T> getItem)
		{
			return new ReadOnlyCollection<T>(new VirtualList<T>(count, getItem));
		}

		/// <summary>
		/// A read-only view of part of a list, which reads through to the list.
		/// </summary>
		public static ReadOnlyCollection<T> GetVirtualSlice<T>(this IList<T> list, int start, int count)
		{
			if (start < 0 || start > list.Count)
				throw new ArgumentOutOfRangeException("start");
			if (count < 0 || start + count > list.Count)
				throw new ArgumentOutOfRangeException("count");
			return CreateVirtualList(count, nIndex => list[start + nIndex]);
		}

		/// <summary>
		/// Removes and returns the last item of the list.
		/// </summary>
		public static T Pop<T>(this IList<T> list)
		{
			if (list.Count == 0)
				throw new InvalidOperationException("The list is empty.");
			T item = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			return item;
		}

		/// <summary>
		/// Removes the items that match the predicate.
		/// </summary>
		/// <returns>The number of items removed.</returns>
		public static int RemoveWhere<T>(this IList<T> list, Func<T, bool> predicate)
		{
			int nRemoved = 0;
			for (int nIndex = list.Count - 1; nIndex >= 0; nIndex--)
			{
				if (predicate(list[nIndex]))
				{
					list.RemoveAt(nIndex);
					nRemoved++;
				}
			}
			return nRemoved;
		}

		/// <summary>
		/// The last item of the list, which stays in the list.
		/// </summary>
		public static T Peek<T>(this IList<T> list)
		{
			if (list.Count == 0)
				throw new InvalidOperationException("The list is empty.");
			return list[list.Count - 1];
		}

		/// <summary>
		/// Copies a range of the list to an array.
		/// </summary>
		public static void CopyTo<T>(IList<T> list, int index, T[] array, int arrayIndex, int count)
		{
			if (index < 0 || count < 0 || index + count > list.Count)
				throw new ArgumentOutOfRangeException("count");
			if (arrayIndex < 0 || arrayIndex + count > array.Length)
				throw new ArgumentOutOfRangeException("arrayIndex");
			for (int nOffset = 0; nOffset < count; nOffset++)
				array[arrayIndex + nOffset] = list[index + nOffset];
		}

		private static class EmptyCollection<T>
		{
			public static readonly ReadOnlyCollection<T> Instance = new ReadOnlyCollection<T>(new T[0]);
		}

		private sealed class VirtualList<T> : IList<T>
		{
			public VirtualList(int count, Func<int, T> getItem)
			{
				m_count = count;
				m_getItem = getItem;
			}

			public T this[int index]
			{
				get
				{
					if (index < 0 || index >= m_count)
						throw new ArgumentOutOfRangeException("index");
					return m_getItem(index);
				}
				set { throw new NotSupportedException(); }
			}

			public int Count
			{
				get { return m_count; }
			}

			public bool IsReadOnly
			{
				get { return true; }
			}

			public int IndexOf(T item)
			{
				var comparer = EqualityComparer<T>.Default;
				for (int nIndex = 0; nIndex < m_count; nIndex++)
				{
					if (comparer.Equals(m_getItem(nIndex), item))
						return nIndex;
				}
				return -1;
			}

			public bool Contains(T item)
			{
				return IndexOf(item) != -1;
			}

			public void CopyTo(T[] array, int arrayIndex)
			{
				for (int nIndex = 0; nIndex < m_count; nIndex++)
					array[arrayIndex + nIndex] = m_getItem(nIndex);
			}

			public IEnumerator<T> GetEnumerator()
			{
				for (int nIndex = 0; nIndex < m_count; nIndex++)
					yield return m_getItem(nIndex);
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public void Insert(int index, T item) { throw new NotSupportedException(); }
			public void RemoveAt(int index) { throw new NotSupportedException(); }
			public void Add(T item) { throw new NotSupportedException(); }
			public void Clear() { throw new NotSupportedException(); }
			public bool Remove(T item) { throw new NotSupportedException(); }

			readonly int m_count;
			readonly Func<int, T> m_getItem;
		}
	}
}
