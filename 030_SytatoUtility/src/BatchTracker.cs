using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.Utility
{
	/// <summary>
	/// One batch of items read from an enumerator: as many items as fit in maxCount items and maxSize total size
	/// (a first item larger than maxSize still forms a batch of its own). GetNextBatch continues with the next item.
	/// Built with an object initializer instead, it is the predicate of EnumerateBatches: StartsNewBatch.
	/// </summary>
	public sealed class BatchTracker<T>
	{
		public BatchTracker()
		{
			TrackedItems = new List<T>().AsReadOnly();
		}

		public int MaxCountPerBatch { get; set; }

		public int MaxSizePerBatch { get; set; }

		public Func<T, int> ItemSizeGetter { get; set; }

		/// <summary>
		/// Counts the item into the current batch; true when it does not fit (MaxCountPerBatch items or MaxSizePerBatch
		/// total size) and so starts the next batch, which it then opens.
		/// </summary>
		public bool StartsNewBatch(T item)
		{
			int itemSize = ItemSizeGetter != null ? ItemSizeGetter(item) : 0;
			bool startsNewBatch = m_batchCount != 0 && (m_batchCount >= MaxCountPerBatch || m_batchSize + itemSize > MaxSizePerBatch);
			if (startsNewBatch)
			{
				m_batchCount = 0;
				m_batchSize = 0;
			}
			m_batchCount++;
			m_batchSize += itemSize;
			return startsNewBatch;
		}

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
		int m_batchCount;
		int m_batchSize;
	}
}
