/*
 * Three-way merge of an object's values: Original is the common base, and Older and Newer are two
 * versions edited from it. Properties, keyed collections and sets are merged separately, and each
 * is read from every version through a selector the caller passes. Older and Newer must be set
 * before any merge, while Original may be null and then reads as a default value or an empty
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Wintellect.PowerCollections;

namespace Sytato.Utility
{
	public sealed class MergeTriple<TObject>
	{
		public TObject Original { get; set; }
		public TObject Newer { get; set; }
		public TObject Older { get; set; }

		public TProperty MergeProperty<TProperty>(Func<TObject, TProperty> getProperty)
		{
			return MergeProperty<TProperty>(getProperty, EqualityComparer<TProperty>.Default);
		}

		/// <summary>
		/// If Newer still equals Original, only Older could have changed the value, so Older's
		/// value is returned; otherwise Newer's value wins. Example: Original 5, Newer 5, Older 7
		/// gives 7, and Original 5, Newer 6, Older 7 gives 6.
		/// </summary>
		public TProperty MergeProperty<TProperty>(Func<TObject, TProperty> getProperty, IEqualityComparer<TProperty> comparer)
		{
			VerifyTriple();

			TProperty originalProperty = (Original != null) ? getProperty(Original) : default(TProperty);
			TProperty newerProperty = getProperty(Newer);

			return comparer.Equals(originalProperty, newerProperty) ? getProperty(Older) : newerProperty;
		}

		public ReadOnlyCollection<TItem> MergeCollection<TItem, TItemKey>(Func<TObject, IEnumerable<TItem>> getCollection, Func<TItem, TItemKey> keySelector, Func<MergeTriple<TItem>, IEnumerable<TItem>> mergeItem)
			where TItem : class, IHasEquivalence<TItem>
		{
			return MergeCollection<TItem, TItemKey>(getCollection, keySelector, mergeItem, EqualityComparer<TItemKey>.Default);
		}

		public ReadOnlyCollection<TItem> MergeCollection<TItem, TItemKey>(Func<TObject, IEnumerable<TItem>> getCollection, Func<TItem, TItemKey> keySelector, Func<MergeTriple<TItem>, IEnumerable<TItem>> mergeItem, IEqualityComparer<TItemKey> keyComparer)
			where TItem : class, IHasEquivalence<TItem>
		{
			return MergeCollection<TItem, TItemKey>(getCollection, keySelector, mergeItem, keyComparer, null);
		}

		/// <summary>
		/// Items are matched across versions by key, not by position. mergeItem resolves an item
		/// that both sides changed in different ways, and mergeDouble resolves one that both sides
		/// added; each must return one or two items.
		/// </summary>
		public ReadOnlyCollection<TItem> MergeCollection<TItem, TItemKey>(Func<TObject, IEnumerable<TItem>> getCollection, Func<TItem, TItemKey> keySelector, Func<MergeTriple<TItem>, IEnumerable<TItem>> mergeItem, IEqualityComparer<TItemKey> keyComparer, Func<TItem, TItem, IEnumerable<TItem>> mergeDouble)
			where TItem : class, IHasEquivalence<TItem>
		{

			VerifyTriple();
			Dictionary<TItemKey, ItemMerge<TItem>> itemMerges = new Dictionary<TItemKey, ItemMerge<TItem>>(keyComparer);

			ReadOnlyCollection<TItem> originalItems = ((Original != null) ? getCollection(Original) : null).EmptyIfNull().ToList().AsReadOnly();

			for (int i = 0; i < originalItems.Count; ++i)
			{
				TItem originalItem = originalItems[i];
				// Original items are ranked by their position with Source 0, and a duplicate key
				// keeps only the later item.
				itemMerges[keySelector(originalItem)] = new ItemMerge<TItem> { OriginalItem = originalItem, Index = i };
			}

			ReadOnlyCollection<TItem> olderItems = getCollection(Older).EmptyIfNull().ToList().AsReadOnly();

			foreach (TItem olderItem in olderItems)
			{
				// A key that is absent from Original keeps rank 0 unless OverrideInsertedItemRanks
				// ranks it again.
				itemMerges.GetOrAddValue(keySelector(olderItem), () => new ItemMerge<TItem> { }).OlderItem = olderItem;
			}

			ReadOnlyCollection<TItem> newerItems = getCollection(Newer).EmptyIfNull().ToList().AsReadOnly();

			foreach (TItem newerItem in newerItems)
			{
				itemMerges.GetOrAddValue(keySelector(newerItem), () => new ItemMerge<TItem> { }).NewerItem = newerItem;
			}

			// Create an ID comparer
			IEqualityComparer<TItem> identityComparer = ObjectUtility.CreateEqualityComparer<TItem>
				(
					(x, y) => keyComparer.Equals(keySelector(x), keySelector(y)),
					x => keyComparer.GetHashCode(keySelector(x))
				);

			// Items in inserted runs are given the Original index of their run. The Newer pass
			// runs last, so a key that both sides inserted takes Newer's rank.
			OverrideInsertedItemRanks(itemMerges, -2, originalItems, olderItems, keySelector, identityComparer);
			OverrideInsertedItemRanks(itemMerges, -1, originalItems, newerItems, keySelector, identityComparer);

			List<TItem> mergedItems = new List<TItem>();

			// At an equal Index, Older runs (Source -2) sort before Newer runs (-1), and both sort
			// before an Original-ranked item (0). Example: X inserted by Older at index 3 ranks
			// (3,-2,0), ahead of the Original item at (3,0,0).
			foreach (ItemMerge<TItem> merge in itemMerges.Values.OrderBy(x => x.Index).ThenBy(x => x.Source).ThenBy(x => x.SubIndex))
			{
				// A base item missing from one side was deleted there. The other side's copy
				// survives only if it changed from Original, and an item missing from both sides
				// is dropped.
				if (merge.OriginalItem != null)
				{
					if (merge.NewerItem != null && merge.OlderItem != null)
					{
						// Older matching Original means only Newer changed, and Older matching
						// Newer means both sides made the same change; either way Newer is taken.
						if (merge.OlderItem.IsEquivalentTo(merge.OriginalItem) || merge.OlderItem.IsEquivalentTo(merge.NewerItem))
						{
							mergedItems.Add(merge.NewerItem);
						}
						else if (merge.NewerItem.IsEquivalentTo(merge.OriginalItem))
						{
							mergedItems.Add(merge.OlderItem);
						}
						else
						{
							List<TItem> mergeResults = mergeItem(merge.ToMergeTriple()).ToList();
							if (mergeResults.Count == 0)
								throw new InvalidOperationException(StringUtility.FormatInvariant("Failure merging collection item w/ key {0}", keySelector(merge.OriginalItem)));
							if (mergeResults.Count > 2)
								throw new InvalidOperationException(StringUtility.FormatInvariant("Merging item w/ key {0} resulted in more than two items.", keySelector(merge.OriginalItem)));
							mergedItems.AddRange(mergeResults);
						}
					}
					else if (merge.NewerItem != null && !Equivalence.AreEquivalent(merge.OriginalItem, merge.NewerItem))
					{
						mergedItems.Add(merge.NewerItem);
					}
					else if (merge.OlderItem != null && !Equivalence.AreEquivalent(merge.OriginalItem, merge.OlderItem))
					{
						mergedItems.Add(merge.OlderItem);
					}
				}
				else if (merge.NewerItem != null && merge.OlderItem != null && mergeDouble != null)
				{
					ReadOnlyCollection<TItem> mergeResults = mergeDouble(merge.OlderItem, merge.NewerItem).ToReadOnlyCollection();

					if (mergeResults.Count == 0)
						throw new InvalidOperationException(StringUtility.FormatInvariant("Failure merging collection item w/ key {0}", keySelector(merge.NewerItem)));
					if (mergeResults.Count > 2)
						throw new InvalidOperationException(StringUtility.FormatInvariant("Merging item w/ key {0} resulted in more than two items.", keySelector(merge.NewerItem)));

					mergedItems.AddRange(mergeResults);
				}
				else
				{
					// An item added on one side only is kept, and if both sides added it and no
					// mergeDouble was given, Newer's item wins.
					mergedItems.Add(merge.NewerItem ?? merge.OlderItem);
				}
			}

			return mergedItems.AsReadOnly();
		}

		/// <summary>
		/// An Original member survives only if both Older and Newer still hold it, and a member of
		/// either one that Original lacks is added. Example: Original {a,b}, Older {a,b,c} and
		/// Newer {a} give {a,c}.
		/// </summary>
		public HashSet<TItem> MergeSet<TItem>(Func<TObject, IEnumerable<TItem>> setSelector)
		{
			VerifyTriple();

			IEnumerable<TItem> originalSet = (Original == null) ? null : setSelector(Original);

			if (originalSet == null)
				originalSet = new List<TItem>();

			HashSet<TItem> outputSet = new HashSet<TItem>(originalSet);
			HashSet<TItem> olderSet = new HashSet<TItem>(setSelector(Older) ?? new List<TItem>());
			HashSet<TItem> newerSet = new HashSet<TItem>(setSelector(Newer) ?? new List<TItem>());
			HashSet<TItem> removalSet = new HashSet<TItem>();
			HashSet<TItem> additionSet = new HashSet<TItem>();

			// Remove removed items
			foreach (TItem item in outputSet)
			{
				if (!olderSet.Contains(item) || !newerSet.Contains(item))
					removalSet.Add(item);
			}

			// Add added items
			foreach (TItem item in olderSet)
			{
				if (!outputSet.Contains(item))
					additionSet.Add(item);
			}

			foreach (TItem item in newerSet)
			{
				if (!outputSet.Contains(item))
					additionSet.Add(item);
			}

			// Changes are applied only after the loops because outputSet cannot be modified while
			// it is being enumerated.
			outputSet.ExceptWith(removalSet);
			outputSet.UnionWith(additionSet);

			return outputSet;
		}

		/// <summary>
		/// Each item in a pair's Second range of differenceItems gets the First range's start as
		/// its Index, sourceValue as its Source and its offset within the run as its SubIndex.
		/// </summary>
		private static void OverrideInsertedItemRanks<TItem, TKey>(Dictionary<TKey, ItemMerge<TItem>> merges, int sourceValue, ReadOnlyCollection<TItem> originalItems, ReadOnlyCollection<TItem> differenceItems, Func<TItem, TKey> keySelector, IEqualityComparer<TItem> identityComparer)
		{
			foreach (Pair<IndexRange, IndexRange> rangePair in originalItems.FindDifferences(differenceItems, identityComparer))
			{
				for (int i = 0; i < rangePair.Second.Length; ++i)
				{
					ItemMerge<TItem> itemMerge = merges[keySelector(differenceItems[rangePair.Second.Start + i])];
					itemMerge.Index = rangePair.First.Start;
					itemMerge.Source = sourceValue;
					itemMerge.SubIndex = i;
				}
			}
		}

		/// <summary>
		/// Every merge method calls this check first.
		/// </summary>
		private void VerifyTriple()
		{
			if (Newer == null)
				throw new InvalidOperationException();
			if (Older == null)
				throw new InvalidOperationException();
		}

		/// <summary>
		/// Per-key state: each version's item, null where that version lacks it, plus the three
		/// sort keys.
		/// </summary>
		private sealed class ItemMerge<TItem>
		{
			public TItem OriginalItem;
			public TItem NewerItem;
			public TItem OlderItem;
			public int Index;
			public int Source;
			public int SubIndex;

			public MergeTriple<TItem> ToMergeTriple()
			{
				return new MergeTriple<TItem> { Original = OriginalItem, Newer = NewerItem, Older = OlderItem };
			}
		}
	}
}
