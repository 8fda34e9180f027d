/*
 * Steps through memorization items in insertion order, keeping a current index where -1 means
 * nothing is chosen. ChooseNextItem wraps from the last item to the first, and ChoosePreviousItem
 * stops at the first. MemorizeItem writes a result onto the item and raises StatusMemorized.
 * ResetStatuses clears every item and returns to the unchosen position.
 */
using Sytato.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.MemorizationUtility
{
	public class SequentialMemorizationAlgorithm<TMemorizationItem> : IMemorizationAlgorithm<TMemorizationItem> where TMemorizationItem : class, IMemorizationItem
	{
		private readonly List<TMemorizationItem> m_items;

		/// <summary>
		/// Position in m_items of the current item, or -1 when none is chosen.
		/// </summary>
		private int m_currentItemIndex;

		public int EligibleItemCount
		{
			get
			{
				return m_items.Count;
			}
		}

		public TMemorizationItem CurrentItem
		{
			get
			{
				if (m_currentItemIndex == -1)
				{
					return default(TMemorizationItem);
				}
				return m_items[m_currentItemIndex];
			}
		}

		public event EventHandler<MemorizationEventArgs<TMemorizationItem>> StatusMemorized;

		public SequentialMemorizationAlgorithm()
		{
			m_items = new List<TMemorizationItem>();
			m_currentItemIndex = -1;
		}

		public void MemorizeItem(TMemorizationItem item, MemorizationResult memorizationResult)
		{
			// Captured before any change so the event can report the prior state; any positive
			// status counts as Correct.
			MemorizationResult oldMemorization = (item.LearningStatus > 0) ? MemorizationResult.Correct : MemorizationResult.Incorrect;
			if (memorizationResult != MemorizationResult.Skipped)
			{
				// Raises a status of 0 to 1 but keeps higher statuses; Skipped leaves the status
				// alone yet still stamps the date and raises the event.
				if (memorizationResult == MemorizationResult.Correct || memorizationResult == MemorizationResult.AlreadyMemorized)
				{
					if (item.LearningStatus == 0)
					{
						item.LearningStatus = 1;
					}
				}
				else if (memorizationResult == MemorizationResult.Incorrect)
				{
					item.LearningStatus = 0;
				}
			}
			item.ModifiedDate = DateTimeOffset.Now;
			EventHandlerUtility.Raise<MemorizationEventArgs<TMemorizationItem>>(this.StatusMemorized, this, new MemorizationEventArgs<TMemorizationItem>(item, memorizationResult, oldMemorization));
		}

		public void AddItems(IEnumerable<TMemorizationItem> items)
		{
			m_items.AddRange(items);
		}

		public void AddItem(TMemorizationItem item)
		{
			m_items.Add(item);
		}

		public void RemoveItem(TMemorizationItem item)
		{
			m_items.Remove(item);
			// Only clamps when the index runs past the end; removing the sole item leaves -1.
			if (m_currentItemIndex >= m_items.Count)
			{
				m_currentItemIndex = m_items.Count - 1;
			}
		}

		public void ChooseNextItem()
		{
			if (m_items.Count == 0)
			{
				m_currentItemIndex = -1;
				return;
			}
			// With three items, index 2 wraps to 0; from -1 the increment below picks index 0.
			if (m_currentItemIndex == m_items.Count - 1)
			{
				m_currentItemIndex = 0;
				return;
			}
			m_currentItemIndex++;
		}

		public void ChoosePreviousItem()
		{
			if (m_currentItemIndex > 0)
			{
				m_currentItemIndex--;
			}
		}

		public bool HasPreviousItem()
		{
			return m_currentItemIndex > 0;
		}

		public IEnumerable<TMemorizationItem> Items
		{
			get
			{
				// Wraps a copy, so later additions or removals don't show through.
				return new ReadOnlyCollection<TMemorizationItem>(m_items.ToList<TMemorizationItem>());
			}
		}

		public void ResetStatuses()
		{
			foreach (TMemorizationItem m_item in m_items)
			{
				m_item.LearningStatus = 0;
				m_item.ModifiedDate = DateTimeOffset.Now;
			}
			// The next ChooseNextItem then starts again at the first item.
			m_currentItemIndex = -1;
		}
	}
}
