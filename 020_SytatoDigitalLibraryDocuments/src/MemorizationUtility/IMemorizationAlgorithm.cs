/*
 * Defines a review session over a pool of items. Callers add items, step through them with
 * ChooseNextItem and ChoosePreviousItem, and read CurrentItem. Each answer is reported through
 * MemorizeItem, which raises StatusMemorized.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Documents.MemorizationUtility
{
	public interface IMemorizationAlgorithm<TMemorizationItem> where TMemorizationItem : class, IMemorizationItem
	{
		event EventHandler<MemorizationEventArgs<TMemorizationItem>> StatusMemorized;

		IEnumerable<TMemorizationItem> Items
		{
			get;
		}

		TMemorizationItem CurrentItem
		{
			get;
		}

		int EligibleItemCount
		{
			get;
		}

		void AddItem(TMemorizationItem item);

		void AddItems(IEnumerable<TMemorizationItem> items);

		void ChooseNextItem();

		void ChoosePreviousItem();

		bool HasPreviousItem();

		void MemorizeItem(TMemorizationItem item, MemorizationResult memorizationResult);

		void RemoveItem(TMemorizationItem item);

		void ResetStatuses();
	}
}
