using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for sequences.
	/// </summary>
	public static class EnumerableUtility
	{
		/// <summary>
		/// A sequence of the items.
		/// </summary>
		public static IEnumerable<T> Enumerate<T>(params T[] items)
		{
			return items;
		}

		/// <summary>
		/// A sequence of the one item.
		/// </summary>
		public static IEnumerable<T> Enumerate<T>(this T item)
		{
			yield return item;
		}

		/// <summary>
		/// A sequence of the one item.
		/// </summary>
		public static IEnumerable<T> ToEnumerable<T>(this T item)
		{
			yield return item;
		}

		/// <summary>
		/// A sequence of the one item.
		/// </summary>
		public static IEnumerable<T> Yield<T>(this T item)
		{
			yield return item;
		}

		/// <summary>
		/// A sequence of the one item.
		/// </summary>
		public static IEnumerable<T> Return<T>(T item)
		{
			yield return item;
		}

		/// <summary>
		/// The item followed by the sequence.
		/// </summary>
		public static IEnumerable<T> Prepend<T>(IEnumerable<T> sequence, T item)
		{
			yield return item;
			foreach (T t in sequence)
				yield return t;
		}

		/// <summary>
		/// The sequence without the items equal to the item.
		/// </summary>
		public static IEnumerable<T> Except<T>(this IEnumerable<T> sequence, T item)
		{
			var comparer = EqualityComparer<T>.Default;
			return sequence.Where(x => !comparer.Equals(x, item));
		}

		/// <summary>
		/// Copies the sequence to a read-only collection.
		/// </summary>
		public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> sequence)
		{
			return sequence.ToList().AsReadOnly();
		}

		/// <summary>
		/// The sequence as a read-only list (copied unless it is already a list).
		/// </summary>
		public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> sequence)
		{
			return sequence as ReadOnlyCollection<T> ?? new ReadOnlyCollection<T>(sequence as IList<T> ?? sequence.ToList());
		}

		/// <summary>
		/// Gets the first item, if there is one.
		/// </summary>
		/// <returns>True if the sequence has an item.</returns>
		public static bool TryFirst<T>(this IEnumerable<T> sequence, out T first)
		{
			using (IEnumerator<T> enumerator = sequence.GetEnumerator())
			{
				bool bHasItem = enumerator.MoveNext();
				first = bHasItem ? enumerator.Current : default(T);
				return bHasItem;
			}
		}

		/// <summary>
		/// Finds the first item that matches the predicate; false (and the default value) if none does.
		/// </summary>
		public static bool TryFirst<T>(this IEnumerable<T> sequence, Func<T, bool> predicate, out T first)
		{
			foreach (T item in sequence)
			{
				if (predicate(item))
				{
					first = item;
					return true;
				}
			}
			first = default(T);
			return false;
		}

		/// <summary>
		/// The first item, or the default value if the sequence is empty.
		/// </summary>
		public static T FirstOrDefault<T>(this IEnumerable<T> sequence, T defaultValue)
		{
			foreach (T item in sequence)
				return item;
			return defaultValue;
		}

		/// <summary>
		/// The items of the list from last to first, without copying it.
		/// </summary>
		public static IEnumerable<T> InReverse<T>(this IList<T> list)
		{
			for (int nIndex = list.Count - 1; nIndex >= 0; nIndex--)
				yield return list[nIndex];
		}

		/// <summary>
		/// True if no item is greater than the one after it (by the default comparer).
		/// </summary>
		public static bool IsSorted<T>(this IEnumerable<T> sequence)
		{
			Comparer<T> comparer = Comparer<T>.Default;
			using (IEnumerator<T> enumerator = sequence.GetEnumerator())
			{
				if (!enumerator.MoveNext())
					return true;
				T previous = enumerator.Current;
				while (enumerator.MoveNext())
				{
					if (comparer.Compare(previous, enumerator.Current) > 0)
						return false;
					previous = enumerator.Current;
				}
				return true;
			}
		}

		/// <summary>
		/// The sequence, or an empty one if it is null.
		/// </summary>
		public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> sequence)
		{
			return sequence ?? Enumerable.Empty<T>();
		}

		/// <summary>
		/// The sequence, or an empty one if it is null.
		/// </summary>
		public static IEnumerable EmptyIfNull(this IEnumerable sequence)
		{
			return sequence ?? Enumerable.Empty<object>();
		}

		/// <summary>
		/// True if the sequence is null or has no items.
		/// </summary>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> sequence)
		{
			return sequence == null || !sequence.Any();
		}

		/// <summary>
		/// Runs the action for each item.
		/// </summary>
		public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
		{
			foreach (T item in sequence)
				action(item);
		}

		/// <summary>
		/// Runs the action for each item and its index.
		/// </summary>
		public static void ForEach<T>(this IEnumerable<T> sequence, Action<T, int> action)
		{
			int nIndex = 0;
			foreach (T item in sequence)
				action(item, nIndex++);
		}

		/// <summary>
		/// The sequence without the items at its end that match the predicate.
		/// </summary>
		public static IEnumerable<T> TrimEndWhere<T>(this IEnumerable<T> sequence, Func<T, bool> predicate)
		{
			var listPending = new List<T>();
			foreach (T item in sequence)
			{
				if (predicate(item))
				{
					listPending.Add(item);
				}
				else
				{
					foreach (T pending in listPending)
						yield return pending;
					listPending.Clear();
					yield return item;
				}
			}
		}

		/// <summary>
		/// Splits the sequence into batches of the given size (the last may be smaller).
		/// </summary>
		public static IEnumerable<ReadOnlyCollection<T>> EnumerateBatches<T>(this IEnumerable<T> sequence, int batchSize)
		{
			if (batchSize < 1)
				throw new ArgumentOutOfRangeException("batchSize");

			var listBatch = new List<T>(batchSize);
			foreach (T item in sequence)
			{
				listBatch.Add(item);
				if (listBatch.Count == batchSize)
				{
					yield return listBatch.AsReadOnly();
					listBatch = new List<T>(batchSize);
				}
			}
			if (listBatch.Count != 0)
				yield return listBatch.AsReadOnly();
		}

		/// <summary>
		/// Splits the sequence into batches, starting a new batch before each item for which the predicate is true.
		/// The predicate sees every item, the first included (a <see cref="BatchTracker{T}"/> counts them).
		/// </summary>
		public static IEnumerable<ReadOnlyCollection<T>> EnumerateBatches<T>(this IEnumerable<T> sequence, Func<T, bool> startsNewBatch)
		{
			var listBatch = new List<T>();
			foreach (T item in sequence)
			{
				if (startsNewBatch(item) && listBatch.Count != 0)
				{
					yield return listBatch.AsReadOnly();
					listBatch = new List<T>();
				}
				listBatch.Add(item);
			}
			if (listBatch.Count != 0)
				yield return listBatch.AsReadOnly();
		}

		/// <summary>
		/// Copies the sequence to a set.
		/// </summary>
		public static HashSet<T> ToSet<T>(this IEnumerable<T> sequence)
		{
			return new HashSet<T>(sequence);
		}

		/// <summary>
		/// Copies the sequence to a set that uses the comparer.
		/// </summary>
		public static HashSet<T> ToSet<T>(this IEnumerable<T> sequence, IEqualityComparer<T> comparer)
		{
			return new HashSet<T>(sequence, comparer);
		}

		/// <summary>
		/// The items that are not null.
		/// </summary>
		public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> sequence)
			where T : class
		{
			return sequence.Where(x => x != null);
		}

		/// <summary>
		/// The values of the items that are not null.
		/// </summary>
		public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> sequence)
			where T : struct
		{
			return sequence.Where(x => x.HasValue).Select(x => x.Value);
		}

		/// <summary>
		/// The first item with each key, in order.
		/// </summary>
		public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector)
		{
			return DistinctBy(sequence, keySelector, null);
		}

		/// <summary>
		/// As <see cref="DistinctBy{T, TKey}(IEnumerable{T}, Func{T, TKey})"/>, with keys compared by the comparer.
		/// </summary>
		public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer)
		{
			var setKeys = new HashSet<TKey>(comparer);
			return sequence.Where(x => setKeys.Add(keySelector(x)));
		}

		/// <summary>
		/// True if the sequence has exactly the given number of items (without counting past it).
		/// </summary>
		public static bool CountIsExactly<T>(this IEnumerable<T> sequence, int count)
		{
			return sequence.Take(count + 1).Count() == count;
		}

		/// <summary>
		/// True if the sequence has at least the given number of items (without counting past it).
		/// </summary>
		public static bool CountIsAtLeast<T>(this IEnumerable<T> sequence, int count)
		{
			return sequence.Take(count).Count() == count;
		}

		/// <summary>
		/// Compares two sequences item by item; a sequence that is a prefix of the other sorts first.
		/// </summary>
		public static int SequenceCompare<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			return SequenceCompare(first, second, Comparer<T>.Default);
		}

		/// <summary>
		/// Compares two sequences item by item with the comparer; a sequence that is a prefix of the other sorts first.
		/// </summary>
		public static int SequenceCompare<T>(this IEnumerable<T> first, IEnumerable<T> second, IComparer<T> comparer)
		{
			using (IEnumerator<T> enumFirst = first.GetEnumerator())
			using (IEnumerator<T> enumSecond = second.GetEnumerator())
			{
				while (true)
				{
					bool bFirst = enumFirst.MoveNext();
					bool bSecond = enumSecond.MoveNext();
					if (!bFirst || !bSecond)
						return bFirst ? 1 : bSecond ? -1 : 0;

					int nCompare = comparer.Compare(enumFirst.Current, enumSecond.Current);
					if (nCompare != 0)
						return nCompare;
				}
			}
		}

		/// <summary>
		/// True if the sequences are both null, or have equal items in the same order.
		/// </summary>
		public static bool AreEqual<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			return AreEqual(first, second, EqualityComparer<T>.Default);
		}

		/// <summary>
		/// True if the sequences are both null, or have items equal by the comparer in the same order.
		/// </summary>
		public static bool AreEqual<T>(this IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T> comparer)
		{
			if (first == null || second == null)
				return first == null && second == null;
			return first.SequenceEqual(second, comparer);
		}

		/// <summary>
		/// Casts each item to a derived type.
		/// </summary>
		public static IEnumerable<TDerived> Downcast<TBase, TDerived>(this IEnumerable<TBase> sequence)
			where TDerived : TBase
		{
			return sequence.Select(x => (TDerived) x);
		}

		/// <summary>
		/// Casts each item to a base type.
		/// </summary>
		public static IEnumerable<TBase> Upcast<TDerived, TBase>(this IEnumerable<TDerived> sequence)
			where TDerived : TBase
		{
			return sequence.Select(x => (TBase) x);
		}

		/// <summary>
		/// Groups runs of consecutive items with equal keys (a key that comes back later starts a new group).
		/// </summary>
		public static IEnumerable<IGrouping<TKey, T>> GroupConsecutiveBy<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector)
		{
			var comparer = EqualityComparer<TKey>.Default;
			Grouping<TKey, T> group = null;
			foreach (T item in sequence)
			{
				TKey key = keySelector(item);
				if (group == null || !comparer.Equals(group.Key, key))
				{
					if (group != null)
						yield return group;
					group = new Grouping<TKey, T>(key);
				}
				group.Items.Add(item);
			}
			if (group != null)
				yield return group;
		}

		/// <summary>
		/// Splits the collection, in order, into the given number of lists whose sizes differ by at most one.
		/// </summary>
		public static IEnumerable<ReadOnlyCollection<T>> SplitIntoBins<T>(this ICollection<T> collection, int binCount)
		{
			if (binCount < 1)
				throw new ArgumentOutOfRangeException("binCount");

			int nCount = collection.Count;
			using (IEnumerator<T> enumerator = collection.GetEnumerator())
			{
				for (int nBin = 0; nBin < binCount; nBin++)
				{
					// The first (count % bins) lists get one extra item.
					int nSize = nCount / binCount + (nBin < nCount % binCount ? 1 : 0);
					var list = new List<T>(nSize);
					while (list.Count < nSize && enumerator.MoveNext())
						list.Add(enumerator.Current);
					yield return list.AsReadOnly();
				}
			}
		}

		/// <summary>
		/// The items with the separator between each two.
		/// </summary>
		public static IEnumerable<T> Intersperse<T>(this IEnumerable<T> sequence, T separator)
		{
			bool bFirst = true;
			foreach (T item in sequence)
			{
				if (!bFirst)
					yield return separator;
				bFirst = false;
				yield return item;
			}
		}

		/// <summary>
		/// The greatest item by the comparison (the first of equal ones).
		/// </summary>
		/// <exception cref="InvalidOperationException">The sequence is empty.</exception>
		public static T Max<T>(this IEnumerable<T> sequence, Comparison<T> comparison)
		{
			using (IEnumerator<T> enumerator = sequence.GetEnumerator())
			{
				if (!enumerator.MoveNext())
					throw new InvalidOperationException("The sequence is empty.");
				T max = enumerator.Current;
				while (enumerator.MoveNext())
				{
					if (comparison(enumerator.Current, max) > 0)
						max = enumerator.Current;
				}
				return max;
			}
		}

		/// <summary>
		/// Pairs the items of two sequences, stopping at the end of the shorter one.
		/// </summary>
		public static IEnumerable<TupleStruct<T1, T2>> ZipTruncate<T1, T2>(this IEnumerable<T1> first, IEnumerable<T2> second)
		{
			return first.Zip(second, TupleStruct.Create);
		}

		/// <summary>
		/// Pairs the items of two sequences of the same length.
		/// </summary>
		/// <exception cref="InvalidOperationException">The sequences have different lengths.</exception>
		public static IEnumerable<TupleStruct<T1, T2>> Zip<T1, T2>(IEnumerable<T1> first, IEnumerable<T2> second)
		{
			using (IEnumerator<T1> enumFirst = first.GetEnumerator())
			using (IEnumerator<T2> enumSecond = second.GetEnumerator())
			{
				while (true)
				{
					bool bFirst = enumFirst.MoveNext();
					if (bFirst != enumSecond.MoveNext())
						throw new InvalidOperationException("The sequences have different lengths.");
					if (!bFirst)
						yield break;
					yield return TupleStruct.Create(enumFirst.Current, enumSecond.Current);
				}
			}
		}

		/// <summary>
		/// Sorts the items.
		/// </summary>
		public static IEnumerable<T> Order<T>(this IEnumerable<T> sequence)
		{
			return sequence.OrderBy(x => x);
		}

		/// <summary>
		/// Sorts the items with the comparer.
		/// </summary>
		public static IEnumerable<T> Order<T>(this IEnumerable<T> sequence, IComparer<T> comparer)
		{
			return sequence.OrderBy(x => x, comparer);
		}

		/// <summary>
		/// Every combination that takes one item from each sequence, in order.
		/// </summary>
		public static IEnumerable<IEnumerable<T>> CrossProduct<TCollection, T>(this IEnumerable<TCollection> sequences)
			where TCollection : IEnumerable<T>
		{
			return CrossProduct(sequences.Select(sequence => (IEnumerable<T>) sequence));
		}

		public static IEnumerable<IEnumerable<T>> CrossProduct<T>(this IEnumerable<IEnumerable<T>> sequences)
		{
			IEnumerable<IEnumerable<T>> seqResults = new[] { Enumerable.Empty<T>() };
			foreach (IEnumerable<T> sequence in sequences)
			{
				IEnumerable<T> seqItems = sequence;
				seqResults = seqResults.SelectMany(result => seqItems, (result, item) => result.Concat(new[] { item }));
			}
			return seqResults;
		}

		/// <summary>
		/// Converts each item to a string (null items become null).
		/// </summary>
		public static IEnumerable<string> ToStrings<T>(this IEnumerable<T> sequence)
		{
			return sequence.Select(x => x == null ? null : x.ToString());
		}

		private sealed class Grouping<TKey, T> : IGrouping<TKey, T>
		{
			public Grouping(TKey key)
			{
				Key = key;
			}

			public TKey Key { get; private set; }

			public readonly List<T> Items = new List<T>();

			public IEnumerator<T> GetEnumerator()
			{
				return Items.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}

		/// <summary>
		/// The first item that matches the predicate, or the default value if none does.
		/// </summary>
		public static T FirstOrDefault<T>(this IEnumerable<T> sequence, Func<T, bool> predicate, T defaultValue)
		{
			foreach (T item in sequence)
			{
				if (predicate(item))
					return item;
			}
			return defaultValue;
		}

		/// <summary>
		/// The items converted, as an array.
		/// </summary>
		public static TResult[] ToArray<T, TResult>(this IEnumerable<T> items, Func<T, TResult> convert)
		{
			return items.Select(convert).ToArray();
		}

		/// <summary>
		/// A hash code of the items in order, consistent with SequenceEqual.
		/// </summary>
		public static int SequenceHashCode<T>(this IEnumerable<T> items)
		{
			return HashCodeUtility.CombineHashCodes(items.Select(item => item == null ? 0 : item.GetHashCode()).ToArray());
		}

		/// <summary>
		/// A list that reads the items from the sequence only as far as it is enumerated or indexed.
		/// </summary>
		public static LazyList<T> ToLazyList<T>(this IEnumerable<T> items)
		{
			return new LazyList<T>(items);
		}

		/// <summary>
		/// The length of the longest run of items that stands in both sequences, and where it starts in each (-1 when
		/// they have no item in common). Items are compared with the default equality comparer.
		/// </summary>
		public static int LongestCommonSlice<T>(this IEnumerable<T> first, IEnumerable<T> second, out int indexInFirst, out int indexInSecond)
		{
			IList<T> listFirst = first as IList<T> ?? first.ToList();
			IList<T> listSecond = second as IList<T> ?? second.ToList();
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			int nBest = 0;
			indexInFirst = -1;
			indexInSecond = -1;
			int[] anPrevious = new int[listSecond.Count + 1];
			for (int i = 1; i <= listFirst.Count; i++)
			{
				int[] anCurrent = new int[listSecond.Count + 1];
				for (int j = 1; j <= listSecond.Count; j++)
				{
					if (!comparer.Equals(listFirst[i - 1], listSecond[j - 1]))
						continue;
					anCurrent[j] = anPrevious[j - 1] + 1;
					if (anCurrent[j] > nBest)
					{
						nBest = anCurrent[j];
						indexInFirst = i - nBest;
						indexInSecond = j - nBest;
					}
				}
				anPrevious = anCurrent;
			}
			return nBest;
		}

		/// <summary>
		/// Hands the sequence to a filter and returns what it gives, so filters chain in the order they apply
		/// (<c>seq.Execute(filter1.Execute).Execute(filter2.Execute)</c>).
		/// </summary>
		public static IEnumerable<T> Execute<T>(this IEnumerable<T> sequence, Func<IEnumerable<T>, IEnumerable<T>> filter)
		{
			if (filter == null)
				throw new ArgumentNullException("filter");
			return filter(sequence);
		}
	}
}
