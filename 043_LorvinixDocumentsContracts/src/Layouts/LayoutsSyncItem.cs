/*
 * Represents a saved layout as a sync item with a title, XML, a creation time and a thumbnail.
 * Validation only requires that Id round-trips through ConvertIdToGuid. Cloning goes through a
 * private copy constructor that copies every field.
 */
using System;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Layouts
{
	/// <summary>
	/// Sync item for a saved layout. Its id is a GUID in the canonical dashed lowercase form.
	/// </summary>
	public sealed class LayoutsSyncItem : SyncItem
	{
		public LayoutsSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		[JsonProperty("createdDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? CreatedDate { get; set; }

		/// <summary>
		/// The layout's picture, sent as base64 (the desktop sends an empty one).
		/// </summary>
		[JsonProperty("thumbnail", NullValueHandling = NullValueHandling.Ignore)]
		public byte[] Thumbnail { get; set; }

		/// <summary>
		/// Guid.ToString() uses the "D" format: 32 lowercase hex digits in 8-4-4-4-12 dashed
		/// groups.
		/// </summary>
		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToString();
		}

		/// <summary>
		/// After parsing, the id must equal its own re-formatted form. Uppercase, braced or
		/// undashed spellings therefore throw even when GuidUtility.TryParse accepts them.
		/// </summary>
		public static Guid ConvertIdToGuid(string id)
		{
			Guid guid;
			if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
				throw new SyncItemException("ID must be a GUID in the default format.");
			return guid;
		}

		/// <summary>
		/// Null and empty thumbnails count as equal because each side falls back to an empty array
		/// before the byte comparison.
		/// </summary>
		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as LayoutsSyncItem;
			return that != null && that.Title == Title && that.Xml == Xml && that.CreatedDate == CreatedDate &&
				(that.Thumbnail ?? new byte[0]).SequenceEqual(Thumbnail ?? new byte[0]);
		}

		protected override SyncItem CloneCore()
		{
			return new LayoutsSyncItem(this);
		}

		/// <summary>
		/// The parsed Guid is discarded; the call only matters for the exception it may throw.
		/// </summary>
		protected override void ValidateCore()
		{
			ConvertIdToGuid(Id);
		}

		/// <summary>
		/// Thumbnail is copied by reference, so the clone and the source share one byte array.
		/// </summary>
		private LayoutsSyncItem(LayoutsSyncItem item)
			: base(item)
		{
			Title = item.Title;
			Xml = item.Xml;
			CreatedDate = item.CreatedDate;
			Thumbnail = item.Thumbnail;
		}
	}
}
