/*
 * Schedules spaced review of items in Leitner boxes: an item's LearningStatus is its box, and each
 * box has a review delay given to the constructor. MemorizeItem moves an item between boxes
 * according to the reported result, stamps ModifiedDate and raises StatusMemorized. ChooseNextItem
 * picks the item whose ModifiedDate plus box delay is earliest and appends it to a history, so
 * ChoosePreviousItem can step back and forward steps replay earlier picks. m_items is the pool
 * that picks come from, and the history may still hold items that were later removed from it.
 */
using Sytato.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.MemorizationUtility
{
	public class LeitnerMemorizationAlgorithm<TMemorizationItem> : IMemorizationAlgorithm<TMemorizationItem> where TMemorizationItem : class, IMemorizationItem
	{
		private readonly List<TMemorizationItem> m_itemHistory;

		private readonly List<TMemorizationItem> m_items;

		/// <summary>
		/// Stays at -1 until the first ChooseNextItem; after that it indexes m_itemHistory.
		/// </summary>
		private int m_currentItemIndex;

		private readonly int m_boxCount;

		private readonly ReadOnlyCollection<TimeSpan> m_boxReviewDelays;

		public event EventHandler<MemorizationEventArgs<TMemorizationItem>> StatusMemorized;

		public int BoxCount
		{
			get
			{
				return m_boxCount;
			}
		}

		public int EligibleItemCount
		{
			get
			{
				// Counts the pool including duplicates, since AddItem does not check whether an
				// item is already present.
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
				return m_itemHistory[m_currentItemIndex];
			}
		}

		public LeitnerMemorizationAlgorithm(IEnumerable<TimeSpan> boxReviewDelays)
		{
			m_boxReviewDelays = EnumerableUtility.ToReadOnlyCollection<TimeSpan>(boxReviewDelays);
			// There is one box per delay, so the highest box is the count minus one.
			m_boxCount = m_boxReviewDelays.Count;
			m_currentItemIndex = -1;
			m_items = new List<TMemorizationItem>();
			m_itemHistory = new List<TMemorizationItem>();
		}

		public void MemorizeItem(TMemorizationItem item, MemorizationResult memorizationResult)
		{
			// Records the status before the change as Correct when the item is above box 0 and as
			// Incorrect otherwise, for the event.
			MemorizationResult oldMemorization = (item.LearningStatus > 0) ? MemorizationResult.Correct : MemorizationResult.Incorrect;
			if (memorizationResult != MemorizationResult.Skipped)
			{
				int learningStatus;
				// AlreadyMemorized moves up two boxes but never past the top: with 5 boxes, box 2
				// goes to 4, box 3 goes to 4 and box 4 stays.
				if (memorizationResult == MemorizationResult.AlreadyMemorized)
				{
					if (item.LearningStatus < m_boxCount - 2)
					{
						item.LearningStatus += 2;
					}
					else if (item.LearningStatus < m_boxCount - 1)
					{
						learningStatus = item.LearningStatus;
						item.LearningStatus = learningStatus + 1;
					}
				}
				else if (memorizationResult == MemorizationResult.Correct)
				{
					if (item.LearningStatus < m_boxCount - 1)
					{
						learningStatus = item.LearningStatus;
						item.LearningStatus = learningStatus + 1;
					}
				}
				else if (memorizationResult == MemorizationResult.Incorrect)
				{
					item.LearningStatus = 0;
				}
			}
			// Skipped also reaches this line, so the item's due time restarts from now and the
			// event fires with the status unchanged.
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
		}

		public void ChooseNextItem()
		{
			// A new pick is computed only at the end of the history; after ChoosePreviousItem,
			// forward steps replay the recorded picks.
			if (m_currentItemIndex == m_itemHistory.Count() - 1)
			{
				// The due time is ModifiedDate plus the delay of the item's box, with the index
				// clamped to the last delay. If the pool is empty, FirstOrDefault appends null and
				// CurrentItem becomes null.
				m_itemHistory.Add(m_items.Select(x => new
				{
					item = x,
					time = x.ModifiedDate + m_boxReviewDelays[Math.Min(x.LearningStatus, m_boxReviewDelays.Count - 1)]
				}).OrderBy(x => x.time).Select(x => x.item).FirstOrDefault());
			}
			m_currentItemIndex++;
		}

		public void ChoosePreviousItem()
		{
			// Stops at index 0, so a session never returns to having no current item.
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
				// Returns a read-only copy, so later adds or removes do not show through it.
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
			// This hook for subclasses runs after every item is reset, and no StatusMemorized
			// event is raised here.
			OnResetStatuses();
		}

		protected virtual void OnResetStatuses()
		{
		}
	}
}
