/*
 * Carries one resource-priority rule through sync, with the rule's fields travelling as optional
 * JSON members. The item's id must be a GUID written exactly as Guid.ToString() writes it, and
 * ValidateCore enforces that form through ConvertIdToGuid. CloneCore and IsEquivalentToCore each
 * cover all seven fields this class declares.
 */
using System;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourcePriorities
{
	/// <summary>
	/// Sync item for one resource-priority (key link) rule. Its id is a GUID in the canonical
	/// dashed lowercase form.
	/// </summary>
	public sealed class ResourcePrioritySyncItem : SyncItem
	{
		public const string ServiceName = "ResourcePriorities";

		public ResourcePrioritySyncItem()
		{
		}

		[JsonProperty("rank", NullValueHandling = NullValueHandling.Ignore)]
		public long? Rank { get; set; }

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[JsonProperty("collection", NullValueHandling = NullValueHandling.Ignore)]
		public string Collection { get; set; }

		[JsonProperty("dataType", NullValueHandling = NullValueHandling.Ignore)]
		public string DataType { get; set; }

		[JsonProperty("language", NullValueHandling = NullValueHandling.Ignore)]
		public string Language { get; set; }

		[JsonProperty("reference", NullValueHandling = NullValueHandling.Ignore)]
		public string Reference { get; set; }

		[JsonProperty("sourceResourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string SourceResourceId { get; set; }

		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToString();
		}

		public static Guid ConvertIdToGuid(string id)
		{
			Guid guid;
			// Parsing alone is not enough: the id must also equal the string guid.ToString()
			// produces, which is 8-4-4-4-12 lowercase hex digits with dashes. An uppercase or
			// undashed spelling of the same GUID is therefore refused.
			if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
				throw new SyncItemException("ID must be a GUID in the default format.");
			return guid;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as ResourcePrioritySyncItem;
			return that != null && that.Rank == Rank && that.ResourceId == ResourceId && that.Collection == Collection
				&& that.DataType == DataType && that.Language == Language && that.Reference == Reference
				&& that.SourceResourceId == SourceResourceId;
		}

		protected override SyncItem CloneCore()
		{
			return new ResourcePrioritySyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Called only for its exception; the parsed GUID is discarded.
			ConvertIdToGuid(Id);
		}

		/// <summary>
		/// A new field must be copied here and compared in IsEquivalentToCore, or clones and
		/// equivalence checks will ignore it.
		/// </summary>
		private ResourcePrioritySyncItem(ResourcePrioritySyncItem item)
			: base(item)
		{
			Rank = item.Rank;
			ResourceId = item.ResourceId;
			Collection = item.Collection;
			DataType = item.DataType;
			Language = item.Language;
			Reference = item.Reference;
			SourceResourceId = item.SourceResourceId;
		}
	}
}
