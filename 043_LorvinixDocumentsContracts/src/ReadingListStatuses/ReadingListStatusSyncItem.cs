/*
 * Holds one reading list's sync state (title, author, path, completion status and keyed items) as
 * a SyncItem, serialized to JSON with null fields left out. MergeChanges does a three-way merge:
 * it clones the newer side, merges each scalar property, then merges the item dictionary key by
 * key. IsEquivalentToCore compares values regardless of dictionary order, and ValidateCore rejects
 * missing required fields.
 */
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.Documents.Contracts.ReadingListStatuses
{
	public sealed class ReadingListStatusSyncItem : SyncItem
	{
		public static string ServiceName = "ReadingListStatuses";

		public ReadingListStatusSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("author", NullValueHandling = NullValueHandling.Ignore)]
		public string Author { get; set; }

		[JsonProperty("path", NullValueHandling = NullValueHandling.Ignore)]
		public string Path { get; set; }

		[JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingListCompletionStatus Status { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyDictionary<string, ReadingListItem> Items { get; set; }

		/// <summary>
		/// Copies the scalar fields and shares the source's Items dictionary instance instead of
		/// building a new one.
		/// </summary>
		private ReadingListStatusSyncItem(ReadingListStatusSyncItem source)
			: base(source)
		{
			this.Title = source.Title;
			this.Author = source.Author;
			this.Path = source.Path;
			this.Status = source.Status;
			this.Items = source.Items;
		}

		/// <summary>
		/// Hides the base Clone so callers get the derived type; the cast holds because CloneCore
		/// here returns this class.
		/// </summary>
		public new ReadingListStatusSyncItem Clone()
		{
			return (ReadingListStatusSyncItem)this.CloneCore();
		}

		public static ReadingListStatusSyncItem MergeChanges(MergeTriple<ReadingListStatusSyncItem> mergeTriple)
		{
			// Cloning Newer keeps the base SyncItem state from the newer copy, and the lines below
			// overwrite each property with its merged value.
			ReadingListStatusSyncItem result = mergeTriple.Newer.Clone();

			result.Title = mergeTriple.MergeProperty(x => x.Title);
			result.Author = mergeTriple.MergeProperty(x => x.Author);
			result.Path = mergeTriple.MergeProperty(x => x.Path);
			result.Status = mergeTriple.MergeProperty(x => x.Status);

			var dictionary = new Dictionary<string, ReadingListItem>();
			foreach (string key in mergeTriple.MergeSet(x => x.Items.IfNotNull(y => y.Keys)))
			{
				ReadingListItem olderItem = mergeTriple.Older.Items.GetValueOrDefault(key);
				ReadingListItem newerItem = mergeTriple.Newer.Items.GetValueOrDefault(key);
				ReadingListItem readingListItem;
				// A key found on only one side is taken unchanged from that side; otherwise the
				// item is merged three-way, with an empty ReadingListItem as the original when
				// Original has no entry for the key.
				if (olderItem != null && newerItem == null)
				{
					readingListItem = olderItem;
				}
				else if (olderItem == null && newerItem != null)
				{
					readingListItem = newerItem;
				}
				else
				{
					MergeTriple<ReadingListItem> itemMergeTriple = new MergeTriple<ReadingListItem>
					{
						Original = mergeTriple.Original.Items.IfNotNull(x => x.GetValueOrDefault(key)) ?? new ReadingListItem(),
						Older = olderItem,
						Newer = newerItem
					};
					readingListItem = ReadingListItem.MergeChanges(itemMergeTriple);
				}
				dictionary.Add(key, readingListItem);
			}
			// This dictionary replaces the one cloned from Newer, so only keys returned by
			// MergeSet remain.
			result.Items = dictionary.AsReadOnly();

			return result;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var otherItem = other as ReadingListStatusSyncItem;
			if (otherItem == null)
			{
				return false;
			}

			// Both sides are sorted by key with ordinal comparison so order does not matter; pairs
			// match when keys are equal and values are equivalent.
			return (otherItem.Title == this.Title) && 
				(otherItem.Author == this.Author) && 
				(otherItem.Path == this.Path) && 
				(otherItem.Status == this.Status) && 
				(otherItem.Items == null ? null : otherItem.Items.OrderBy(x => x.Key, StringComparer.Ordinal)).AreEqual(
					this.Items == null ? null : this.Items.OrderBy(x => x.Key, StringComparer.Ordinal),
					new GenericEqualityComparer<KeyValuePair<string, ReadingListItem>>((x, y) => x.Key == y.Key && Equivalence.AreEquivalent(x.Value, y.Value)));
		}

		protected override SyncItem CloneCore()
		{
			return new ReadingListStatusSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Checks run in order and the first null throws, so an item missing both title and
			// items reports only the title.
			if (this.Title == null)
			{
				throw new SyncItemException("Reading List title must not be null.");
			}
			if (this.Author == null)
			{
				throw new SyncItemException("Reading List author must not be null.");
			}
			if (this.Path == null)
			{
				throw new SyncItemException("Reading List path must not be null.");
			}
			if (this.Items == null)
			{
				throw new SyncItemException("Reading List items must not be null.");
			}
		}
	}
}
