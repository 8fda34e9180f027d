using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.Utility
{
	/// <summary>
	/// One batch of items read from an enumerator: as many items as fit in maxCount items and maxSize total size
	/// (a first item larger than maxSize still forms a batch of its own). GetNextBatch continues with the next item.
	/// </summary>
	public sealed class BatchTracker<T>
	{
		public BatchTracker(int maxCount, int maxSize, IEnumerator<T> enumerator, Func<T, int> getItemSize)
			: this(maxCount, maxSize, enumerator, getItemSize, default(T), false)
		{
		}

		/// <summary>
		/// The items of this batch; empty when the enumerator is exhausted.
		/// </summary>
		public ReadOnlyCollection<T> TrackedItems { get; }

		/// <summary>
		/// The batch that follows this one.
		/// </summary>
		public BatchTracker<T> GetNextBatch()
		{
			return new BatchTracker<T>(m_maxCount, m_maxSize, m_enumerator, m_getItemSize, m_pendingItem, m_hasPendingItem);
		}

		private BatchTracker(int maxCount, int maxSize, IEnumerator<T> enumerator, Func<T, int> getItemSize, T pendingItem, bool hasPendingItem)
		{
			m_maxCount = maxCount;
			m_maxSize = maxSize;
			m_enumerator = enumerator;
			m_getItemSize = getItemSize;

			var items = new List<T>();
			int size = 0;
			while (items.Count < maxCount && (hasPendingItem || enumerator.MoveNext()))
			{
				T item = hasPendingItem ? pendingItem : enumerator.Current;
				hasPendingItem = false;
				int itemSize = getItemSize(item);
				if (items.Count != 0 && size + itemSize > maxSize)
				{
					// kept for the next batch
					m_pendingItem = item;
					m_hasPendingItem = true;
					break;
				}
				items.Add(item);
				size += itemSize;
			}
			TrackedItems = items.AsReadOnly();
		}

		readonly int m_maxCount;
		readonly int m_maxSize;
		readonly IEnumerator<T> m_enumerator;
		readonly Func<T, int> m_getItemSize;
		readonly T m_pendingItem;
		readonly bool m_hasPendingItem;
	}
}
