using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Sytato.Utility.Windows
{
	public static class ObservableCollectionUtility
	{
		/// <summary>
		/// Tells the onDiscard callback which side an item was dropped from.
		/// </summary>
		public enum DiscardedItem
		{
			NewItemSkipped,
			OldItemRemoved
		}

		/// <summary>
		/// Because .Net doesn't strongly type their collection changed events.
		/// </summary>
		public static void AddCollectionChangedHandler(this INotifyCollectionChanged list, NotifyCollectionChangedEventHandler handler)
		{
			list.CollectionChanged += handler;
		}

		public static ReadOnlyObservableCollection<T> AsReadOnly<T>(this ObservableCollection<T> list)
		{
			return new ReadOnlyObservableCollection<T>(list);
		}

		public static ObservableCollection<T> Create<T>()
		{
			return new ObservableCollection<T>();
		}

		public static ObservableCollection<T> Create<T>(IEnumerable<T> collection)
		{
			return new ObservableCollection<T>(collection);
		}

		public static ConvertedReadOnlyCollection<TTarget> CreateConvertedReadOnlyCollection<TSource, TTarget>(ReadOnlyObservableCollection<TSource> list, Func<TSource, TTarget> fnConvert) 
		{
			return ConvertedReadOnlyCollection<TTarget>.CreateConvertedCollection(list, fnConvert);
		}

		public static ConvertedReadOnlyCollection<TTarget> CreateConvertedReadOnlyCollection<TSource, TTarget>(ObservableCollection<TSource> list, Func<TSource, TTarget> fnConvert)
		{
			return CreateConvertedReadOnlyCollection(new ReadOnlyObservableCollection<TSource>(list), fnConvert);
		}

		/// <summary>
		/// Because .Net doesn't strongly type their collection changed events.
		/// </summary>
		public static void RemoveCollectionChangedHandler(this INotifyCollectionChanged list, NotifyCollectionChangedEventHandler handler)
		{
			list.CollectionChanged -= handler;
		}

		/// <summary>
		/// Replace old items with new items.
		/// </summary>
		public static bool ReplaceItems<T>(this ObservableCollection<T> listOld, IEnumerable<T> seqNew)
		{
			return ReplaceItems(listOld, seqNew, EqualityComparer<T>.Default, null);
		}

		/// <summary>
		/// Replace old items with new items.
		/// </summary>
		public static bool ReplaceItems<T>(this ObservableCollection<T> listOld, IEnumerable<T> seqNew, IEqualityComparer<T> comparer)
		{
			return ReplaceItems(listOld, seqNew, comparer, null);
		}

		/// <summary>
		/// Reorders listOld in place to match seqNew with Move, Insert and RemoveAt, so bound views
		/// see minimal changes. E.g. old [A,B,C] with new [C,A]: C moves from 2 to 0 giving
		/// [C,A,B], A stays, then B is removed. Returns true if anything changed.
		/// </summary>
		public static bool ReplaceItems<T>(this ObservableCollection<T> listOld, IEnumerable<T> seqNew, IEqualityComparer<T> comparer, Action<DiscardedItem, T> onDiscard)
		{
			bool bListChanged = false;

			// Start comparing the 2 lists from the beginning and process the matching and non-matching elements
			// Matching : just move the element if it has not the same index
			// Not matching : insert the element at this index
			int i = 0;
			foreach (T element in seqNew)
			{
				// Search for the element in the old list, because it may not be at the same index or already removed
				int iLast = listOld.Count;
				// Only positions from i on are searched; earlier positions are already matched, so
				// a duplicate in seqNew is inserted again.
				int j = i;
				for (; j != iLast; j++)
				{
					if (comparer.Equals(listOld[j], element))
					{
						// A matched new item is reported as skipped because the existing old
						// instance is kept.
						if (onDiscard != null)
							onDiscard(DiscardedItem.NewItemSkipped, element);
						if (j != i)
						{
							listOld.Move(j, i);
							bListChanged = true;
						}
						break;
					}
				}
				if (j == iLast)
				{
					// If it matches not any items
					//	Insert
					listOld.Insert(i, element);
					bListChanged = true;
				}
				i++;
			}
			// Remove trailing :
			// - The List is emptied. i = 0
			// - The List has been compared. i > 0 && i >= List.Count
			while (listOld.Count > i)
			{
				// Removes from the end so indices below i stay valid.
				int k = listOld.Count - 1;
				T removedElement = listOld[k];
				listOld.RemoveAt(k);

				if (onDiscard != null)
					onDiscard(DiscardedItem.OldItemRemoved, removedElement);
				bListChanged = true;
			}
			return bListChanged;
		}

		public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> seq)
		{
			return Create(seq);
		}

	}
}
