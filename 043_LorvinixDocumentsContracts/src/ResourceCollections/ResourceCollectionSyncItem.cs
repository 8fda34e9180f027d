/*
 * Carries a resource collection as a sync item, with the compare, copy and check hooks the
 * SyncItem base calls. The item holds catalog queries plus lists of resource and collection ids to
 * include or exclude. Ids use Guid.ToString's form, which is lowercase with dashes, unlike the
 * no-dash ids of the prayer items, and ValidateCore rejects any other spelling. Equivalence
 * compares the id lists in order, treating null as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceCollections
{
	/// <summary>
	/// Sync item for a resource collection: library-catalog queries plus resources and collections
	/// included or excluded by id. Its id is a GUID in the canonical dashed lowercase form.
	/// </summary>
	public sealed class ResourceCollectionSyncItem : SyncItem
	{
		public const string ServiceName = "ResourceCollections";

		public ResourceCollectionSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("includedQuery", NullValueHandling = NullValueHandling.Ignore)]
		public string IncludedQuery { get; set; }

		[JsonProperty("excludedQuery", NullValueHandling = NullValueHandling.Ignore)]
		public string ExcludedQuery { get; set; }

		[JsonProperty("isParallel")]
		public bool IsParallel { get; set; }

		[JsonProperty("includedResourceIds", NullValueHandling = NullValueHandling.Ignore)]
		public IList<string> IncludedResourceIds { get; set; }

		[JsonProperty("excludedResourceIds", NullValueHandling = NullValueHandling.Ignore)]
		public IList<string> ExcludedResourceIds { get; set; }

		[JsonProperty("includedCollectionIds", NullValueHandling = NullValueHandling.Ignore)]
		public IList<Guid> IncludedCollectionIds { get; set; }

		[JsonProperty("excludedCollectionIds", NullValueHandling = NullValueHandling.Ignore)]
		public IList<Guid> ExcludedCollectionIds { get; set; }

		public static string ConvertGuidToId(Guid guid)
		{
			// Guid.ToString() with no format gives the "D" form: 32 lowercase hex digits grouped
			// 8-4-4-4-12 and joined by dashes.
			return guid.ToString();
		}

		public static Guid ConvertIdToGuid(string id)
		{
			Guid guid;
			// Parsing and then re-formatting makes any id that parses yet differs from the
			// canonical form, such as an uppercase one, throw.
			if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
				throw new SyncItemException("ID must be a GUID in the default format.");
			return guid;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as ResourceCollectionSyncItem;
			return that != null && that.Title == Title && that.IncludedQuery == IncludedQuery && that.ExcludedQuery == ExcludedQuery
				&& that.IsParallel == IsParallel && SameItems(that.IncludedResourceIds, IncludedResourceIds)
				&& SameItems(that.ExcludedResourceIds, ExcludedResourceIds) && SameItems(that.IncludedCollectionIds, IncludedCollectionIds)
				&& SameItems(that.ExcludedCollectionIds, ExcludedCollectionIds);
		}

		protected override SyncItem CloneCore()
		{
			return new ResourceCollectionSyncItem(this);
		}

		protected override void ValidateCore()
		{
			ConvertIdToGuid(Id);
		}

		private static bool SameItems<T>(IList<T> first, IList<T> second)
		{
			// Order matters: lists holding the same ids in a different order are not equivalent,
			// while a null list and an empty one are.
			return (first ?? new T[0]).SequenceEqual(second ?? new T[0]);
		}

		private ResourceCollectionSyncItem(ResourceCollectionSyncItem item)
			: base(item)
		{
			Title = item.Title;
			IncludedQuery = item.IncludedQuery;
			ExcludedQuery = item.ExcludedQuery;
			IsParallel = item.IsParallel;
			IncludedResourceIds = item.IncludedResourceIds;
			ExcludedResourceIds = item.ExcludedResourceIds;
			IncludedCollectionIds = item.IncludedCollectionIds;
			// The id lists are shared with the source, not copied, so editing a list on the clone
			// also edits the original's.
			ExcludedCollectionIds = item.ExcludedCollectionIds;
		}
	}
}
